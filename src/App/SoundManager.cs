/*
 * Typed wrapper over SoundSystem that maps the Bgm and Se enums to the int ids its base methods
 * take. Instance casts the SoundSystem singleton and yields null if that singleton is not a
 * SoundManager. The only behaviour it adds is throttling of the EnemyDie effect.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityGame.Core;

namespace UnityGame.App
{
    /// <summary>
    /// サウンドマネジャ.
    /// </summary>
    public class SoundManager : SoundSystem
    {
        /// <summary>
        /// The base receives the ordinal values, so reordering or inserting members changes the int
        /// passed to SoundSystem; None is -1 and is StopBgm's default.
        /// </summary>
        public enum Bgm
        {
            None = -1,

            Menu,       // タイトル.
            FirstHalf,  // 前半ステージ.
            Boss1,      // 前半ボス.

            LatterHalf,	// 後半ステージ.
            Boss2,	    // 後半ボス.
            Op,         // オープニング.
            Ed,       	// エンディング.
            BGM7_1,     // シナリオ.
            BGM7_2,     // エンディングシナリオ.
        }

        public enum Se
        {
            Decide,
            Cancel,
            EnemyDie,
            GachaPush,
            GachaResult,
        }

        /// <summary>
        /// インスタンス取得.
        /// </summary>
        public new static SoundManager Instance
        {
            get
            {
                return Singleton<SoundSystem>.Instance as SoundManager;
            }
        }

        /// <summary>
        /// Set while an EnemyDie sound is inside its suppression window.
        /// </summary>
        bool _IsPlayEnemyDie;

        // BGM再生チェック.
        protected override void UpdateBgm()
        {
            base.UpdateBgm();
        }

        // SE再生チェック.
        protected override void UpdateSe()
        {
            base.UpdateSe();
        }

        // BGM再生.
        public void PlayBgm(Bgm id, float time = 1.0f)
        {
            base.PlayBgm((int)id, time);
        }

        // BGM停止.
        public void StopBgm(Bgm id = Bgm.None, float time = 1.0f)
        {
            base.StopBgm((int)id, time);
        }

        // SE再生.
        public int PlaySe(Se id)
        {
            // 多重再生防止.
            if (id == Se.EnemyDie)
            {
                // While the flag is set, further EnemyDie requests return -1 without playing, so a
                // burst of kills in the same few frames sounds once.
                if (_IsPlayEnemyDie)
                {
                    return -1;
                }

                _IsPlayEnemyDie = true;
                // The coroutine starts before base.PlaySe, so the flag is cleared even if playback
                // fails.
                StartCoroutine(WaitPlaySeEnemyDie());
            }

            return base.PlaySe((int)id);
        }

        // 多重再生防止カウンタ.
        private IEnumerator WaitPlaySeEnemyDie()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // Cleared after three end-of-frame waits, which reopens EnemyDie after about three
            // frames.
            _IsPlayEnemyDie = false;
        }

        // SE停止.
        public void StopSe(Se id, int index)
        {
            base.StopSe((int)id, index);
        }

        /// <summary>
        /// SE再生中チェック
        /// </summary>
        /// <returns>再生中trrue</returns>
        /// <param name="id">Id.</param>
        /// <param name="index">再生検索ID</param>
        public bool IsPlayingSe(Se id, int index)
        {
            return base.IsPlayingSe((int)id, index);
        }
    }
}
