/*
 * Runs the ranking screen. After qualifying game overs it posts the player's score and shows the
 * returned rank, and each time the screen opens it lists the fetched ranking. Start subscribes to
 * GameController status: it posts the score, fetches the player's rank, and lights _BtnAnim when
 * that rank beats the one saved at the last open. OnOpen stores that baseline rank, shows the
 * saved score, requests the list with CreateList as the callback and swaps the banner and
 * rectangle ads. OnClose swaps the ads back and sends ReturnResult.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class Ranking : UnityGame.Core.UI.UIBase
    {
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _TextMyRank = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _TextMyScore = null;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _Content = null;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject _PrefabItem = null;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject _BtnAnim = null;
        /// <summary>
        /// One instance serves both the post-and-fetch chain set up in Start and the list fetch in
        /// OnOpen.
        /// </summary>
        private UnityGame.App.Ranking _Ranking = new UnityGame.App.Ranking();
        private System.Collections.Generic.List<UnityEngine.GameObject> _Items = new System.Collections.Generic.List<UnityEngine.GameObject>();
        protected override string HeaderTextId { get { return "Text_Ranking"; } }
        private void Start()
        {
            // Placeholder rank and score stay until a post result or OnOpen fills them in.
            _TextMyRank.text = TextData.Get("Text_Ranking_Unit").Replace("{n}", "--");
            _TextMyScore.text = "----";
            UnityEngine.Debug.Log(System.Globalization.RegionInfo.CurrentRegion);
            var countdown = 0;
            // On each game over outside the tutorial, countdown drops and the post only fires when
            // it reaches zero, then resets to 5, so the rank is posted on the first game over and
            // every fifth after; the one-frame delay lets the save update first.
            UnityGame.Core.Singleton<GameController>.Instance.StreamStatus.Where(_ => !UnityGame.App.Tutorial.TutorialManager.IsTutorial).Where(s => s == GameStatus.GameOver).Do(_ => countdown--).Where(_ => countdown <= 0).Do(_ => countdown = 5).DelayFrame(1).Subscribe(_ =>
            {
                // ToRank gives the int form that is posted, and CreateList reads entries back
                // through CustomInteger.FromRank.
                int score = SaveManager.Instance.Game.Score.ToRank();
                _Ranking.PostRanking(score, () => _Ranking.FetchRank(score, rank =>
                {
                    _TextMyRank.text = TextData.Get("Text_Ranking_Unit").Replace("{n}", $"{rank}");
                    // A lower number is a better rank, so the button lights only when the new rank
                    // beats the one OnOpen saved; for example, saved 12 and new 9 shows it.
                    if (rank < SaveManager.Instance.Game.Rank)
                    {
                        _BtnAnim.SetActive(true);
                    }
                }), UnityGame.Utility.Utility.Nothing);
            });
            _BtnAnim.SetActive(false);
        }
        public override void OnOpen()
        {
            base.OnOpen();
            var save = SaveManager.Instance.Game;
            _TextMyScore.text = $"{save.Score.ToUnit()}";
            _Ranking.FetchRanking(CreateList);
            // This saved rank is the baseline that the game-over chain in Start compares against.
            save.Rank = _Ranking.Rank;
            _BtnAnim.SetActive(false);
            PlaySeDecide();
            UnityGame.Ad.AdBanner.Show();
            UnityGame.Ad.AdRectangle.Hide();
        }
        public override void OnClose()
        {
            base.OnClose();
            UIManager.Instance.SendEvent(UIEvent.ReturnResult);
            UnityGame.Ad.AdBanner.Hide();
            UnityGame.Ad.AdRectangle.Show();
        }
        private void CreateList()
        {
            // Previous rows are destroyed at once, so rows rebuilt on a later open do not stack on
            // the old ones.
            _Items.ForEach(x => UnityEngine.Object.DestroyImmediate(x));
            _Items.Clear();
            var guid = SaveManager.Instance.Game.Guid;
            var unit = TextData.Get("Text_Ranking_Unit");
            _Ranking.RankingList.ForEach(x =>
            {
                var item = UnityEngine.Object.Instantiate(_PrefabItem);
                _Items.Add(item);
                item.transform.SetParent(_Content, false);
                var text = item.FindEx("TextRank").GetText();
                // The rank shown is the entry's position in RankingList plus one, so the list
                // order sets the ranks.
                text.text = unit.Replace("{n}", $"{(_Ranking.RankingList.IndexOf(x) + 1)}");
                // Rows whose Guid matches the save's Guid are the player's own and are tinted with
                // the my-rank colour.
                if (guid.Equals(x.Guid))
                {
                    text.color = _TextMyRank.color;
                }

                text = item.FindEx("TextScore").GetText();
                text.text = $"{CustomInteger.FromRank(x.Score).ToUnit(true, false)}";
                if (guid.Equals(x.Guid))
                {
                    text.color = _TextMyRank.color;
                }
            });
            int n = _Ranking.RankingList.Count;
            float itemH = _PrefabItem.GetRectTransform().sizeDelta.y;
            var layout = _Content.GetComponent<UnityEngine.UI.VerticalLayoutGroup>();
            var v = _Content.sizeDelta;
            // Content height fits all rows for scrolling: with rows 100 high, 3 rows, spacing 10
            // and padding 20 top and bottom, this gives 300 + 20 + 40 = 360.
            v.y = itemH * n + layout.spacing * (n - 1) + layout.padding.top + layout.padding.bottom;
            _Content.sizeDelta = v;
        }
    }
}
