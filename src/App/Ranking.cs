/*
 * Keeps a local copy of the top scores stored in the NCMB class "Ranking" and sends the player's
 * own score there. FetchRanking refills RankingList with up to MaxRanking records whose Invalid
 * field is false, highest score first. FetchRank turns a score into a rank and stores it in Rank,
 * which FetchRanking then reads to decide whether it may skip a refetch. PostRanking writes the
 * player's record and keeps the NCMBObject it used, so later posts update that same record. Every
 * server call is asynchronous and reports back through callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.App
{
    /// <summary>ランキング</summary>
    public class Ranking
    {
        /// <summary>最大ランキング数</summary>
        public const int MaxRanking = 100;

        /// <summary>定期取得インターバル</summary>
        private const float IntervalSec = 300f;

        /// <summary>クラス名</summary>
        private const string ClassName = "Ranking";

        /// <summary>ランキングデータ</summary>
        public class RankingData
        {
            /// <summary>スコア</summary>
            public int Score
            {
                get;
                set;
            }

            /// <summary>GUID</summary>
            public string Guid
            {
                get;
                set;
            }
        }
        
        /// <summary>NCMBオブジェクト</summary>
        private NCMBObject _NCMBObject = null;

        /// <summary>ランキング</summary>
        private List<RankingData> _RankingList = new List<RankingData>(MaxRanking);

        /// <summary>取得済み</summary>
        public bool IsFetchData => this._RankingList.Count > 0;

        /// <summary>ランキング</summary>
        public List<RankingData> RankingList => this._RankingList;

        /// <summary>Rank</summary>
        public int Rank => this._Rank;

        /// <summary>Rank</summary>
        private int _Rank = 0;

        /// <summary>Fetchした時間</summary>
        private float _FetchTime = 0;

        /// <summary>取得中.</summary>
        private bool _IsFetching = false;

        /// <summary>FetchRanking</summary>
        public void FetchRanking(UnityAction completed)
        {
            // 100位圏外で、すでに取得済みで、最後の取得から5分以内.
            if (this._Rank > MaxRanking
                && (this._RankingList.Count > 0 || this._IsFetching)
                && Time.realtimeSinceStartup - this._FetchTime < IntervalSec)
            {
                // When the call is skipped here, completed is not invoked. A skip needs all three
                // conditions: Rank above MaxRanking, data present or a request already pending,
                // and less than IntervalSec since the last request. While Rank is 0 or within the
                // top 100, every call refetches. Example: Rank 150, a filled list and a fetch 120
                // s ago make the call return here.
                return;
            }
            
            // リセットして取得.
            this._RankingList.Clear();
            // These are set before the request goes out, so a call made while it is pending can
            // meet the skip rule. The interval is measured from when the request was sent, not
            // from when the answer arrived.
            this._IsFetching = true;
            this._FetchTime = Time.realtimeSinceStartup;
            
            // The query asks for the MaxRanking highest scores among records whose Invalid field
            // equals false.
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(ClassName);
            query.OrderByDescending("Score");
            query.WhereEqualTo("Invalid", false);
            query.Limit = MaxRanking;

            query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
            {
                // Cleared on error too; the list then stays empty and completed still runs. Each
                // answer replaces the list, so an earlier request's answer is not kept beside it.
                this._IsFetching = false;
                
                if (e == null)
                {
                    this._RankingList.Clear();
                    foreach (NCMBObject obj in objList)
                    {
                        RankingData data = new RankingData();
                        // Score is converted with Convert.ToInt32, and UserId becomes the entry's
                        // Guid. These are the fields PostRanking writes.
                        data.Score = Convert.ToInt32(obj["Score"]);
                        data.Guid = obj["UserId"].ToString();
                        this._RankingList.Add(data);
                    }
                }

                completed?.Invoke();
            });
        }
        
        /// <summary>順位を取得する.</summary>
        /// <param name="score">スコア</param>
        /// <param name="completed">完了した時呼ぶメソッド.</param>
        public void FetchRank(int score, UnityAction<int> completed)
        {
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(ClassName);
            query.WhereGreaterThan("Score", score);
            // The query counts records with a strictly greater score, so equal scores share a
            // rank. Example: with stored scores 500, 300 and 300, a score of 300 gives count 1 and
            // rank 2. On error, Rank stays unchanged and completed is not called.
            query.CountAsync((int count, NCMBException e) =>
            {
                if (e == null)
                {
                    this._Rank = count + 1;
                    completed?.Invoke(this._Rank);
                }
            });
        }
        
        /// <summary>スコアを送信する.</summary>
        /// <param name="score">スコア</param>
        /// <param name="success">成功した時呼ぶメソッド.</param>
        /// <param name="failure">失敗した時呼ぶメソッド.</param>
        public void PostRanking(int score, UnityAction success, UnityAction failure)
        {
            SaveManager.GameData save = SaveManager.Instance.Game;
            // Every field is written on each save, so posting to an existing record replaces its
            // score even when the new score is lower, and Invalid is set back to false.
            UnityAction SaveAsync = () =>
            {
                if (this._NCMBObject == null)
                {
                    // This is reached when the cached object was never set or the UserId lookup
                    // found no record. Saving the new object then adds a new record.
                    this._NCMBObject = new NCMBObject(ClassName);
                }

                this._NCMBObject["Score"] = score;
                this._NCMBObject["PlayCount"] = save.PlayCount;
                this._NCMBObject["UserId"] = save.Guid;
                this._NCMBObject["Invalid"] = false;
                this._NCMBObject.SaveAsync(e =>
                {
                    if (e == null)
                    {
                        success?.Invoke();
                    }
                    else
                    {
                        failure?.Invoke();
                    }            
                });
            };

            // スコア更新用に保持しているオブジェクトがあれば、Idから更新する.
            if (this._NCMBObject != null)
            {
                // The cached object comes from an earlier lookup or post in this instance, so the
                // UserId query is not repeated.
                SaveAsync();
                return;
            }
            
            // オブジェクトを持っていないが、端末はアプリをどこかでは削除はしておらず、Guidは使い回せるので、
            // 一致条件で取得して更新する.
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(ClassName);
            query.WhereEqualTo("UserId", save.Guid);
            query.Find((List<NCMBObject> objs, NCMBException e) =>
            {
                if (e == null)
                {
                    // When several records match, only the first one returned is updated.
                    this._NCMBObject = objs.Count > 0 ? objs[0] : null;
                    SaveAsync();
                }
                else
                {
                    // On a query error nothing is saved.
                    failure?.Invoke();
                }
            });
        }

        /// <summary>ランキングデータを追加する</summary>
        /// <param name="score">スコア</param>
        private void AddRankingData(int score)
        {
            // Edits only the local list and makes no server call. The player's entry is matched by
            // Guid, so one entry per Guid is kept.
            SaveManager.GameData save = SaveManager.Instance.Game;
            
            // データがあれば値を更新.
            RankingData data = this._RankingList.FirstOrDefault(d => d.Guid.Equals(save.Guid));
            if (data != null)
            {
                data.Score = score;
            }
            // データがなければ新規作成.
            else
            {
                data = new RankingData();
                data.Score = score;
                data.Guid = save.Guid;
                this._RankingList.Add(data);
            }

            // ソート.
            this._RankingList.Sort((a, b) => b.Score - a.Score);

            // 100位以下を削除.
            while (this._RankingList.Count > MaxRanking)
            {
                // After sorting highest first, the list is trimmed from the end. Example: if the
                // list already holds 100 entries and a new entry scores below all of them, it
                // becomes the 101st and is the one removed.
                this._RankingList.RemoveAt(this._RankingList.Count - 1);
            }
        }
    }
}
