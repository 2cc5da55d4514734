/*
 * Makes a sort button that asks the parent IWeaponSelect to sort by its own type and redraws
 * itself from the sort stream. The selected type shows the second sprite with white text. Any
 * other type shows the first sprite with the text colour captured in Awake.
 */
using UniRx;

namespace UnityGame.App.View
{
    public class SortButton : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private UnityEngine.Sprite[] _SpriteBg = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _ImageBg = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _Text = null;
        [UnityEngine.SerializeField]
        private SortType _SortType = SortType.Get;
        private UnityEngine.Color _DefaultTextColor;
        private void Awake()
        {
            _DefaultTextColor = _Text.color;
            var weaponSelect = GetComponentInParent<IWeaponSelect>();
            // Clicks that come within 0.1 s of the last accepted one are dropped.
            GetComponent<UnityEngine.UI.Button>()?.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_ => weaponSelect.OnSort(_SortType));
            weaponSelect.StreamSort().Where(type => type == _SortType).Subscribe(_ =>
            {
                _ImageBg.sprite = _SpriteBg[1];
                _Text.color = UnityEngine.Color.white;
            });
            weaponSelect.StreamSort().Where(type => type != _SortType).Subscribe(_ =>
            {
                _ImageBg.sprite = _SpriteBg[0];
                _Text.color = _DefaultTextColor;
            });
        }
    }
}
