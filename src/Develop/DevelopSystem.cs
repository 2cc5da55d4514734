/*
 * Provides an on-device debug menu held in a singleton. A static table of settings, indexed by the
 * ContentId enum, holds integer values that other code reads through IsOn and GetValue, writes
 * through SetValue, or watches through a per-entry UniRx subject. OnTapMenu opens the menu and
 * pauses time; OnGUI then draws a button and a value label for each entry, and each press cycles
 * the value and notifies subscribers. Update shows a frames-per-second readout while that entry is
 * on.
 */
using System;
using UnityEngine;
using UnityGame.Core;
using UnityEngine.UI;
using UniRx;
using Resolution = UnityGame.Utility.Resolution;

namespace UnityGame.Develop
{
    public class DevelopSystem : Singleton<DevelopSystem>
    {
        // 数値の更新間隔
        private const float Interval = 0.5f;
        /// <summary>
        /// Real-time stamp at which the current FPS sampling window began; it is reset each time a
        /// rate is shown.
        /// </summary>
        private float _OldTime;

        [SerializeField]
        private Canvas _Canvas = null;

        [SerializeField]
        private GameObject _UI = null;
        [SerializeField]
        private Text _TextFps = null;

        private int _Frame = 0;
        private float _FrameRate = 0;

        // デバッグ情報
        private static readonly DebugSetting[] _DebugSetting = new DebugSetting[] {
        new DebugSetting() { Name = "FPS表示", Value = 1 },
        new DebugSetting() { Name = "デバッグ表示", Value = 0 },
        new DebugSetting() { Name = "広告表示", Value = 1 },
        new DebugSetting() { Name = "コイン×10", Value = 0 },
        new DebugSetting() { Name = "コインリセット", Value = 0 },
        new DebugSetting() { Name = "武器レベルリセット", Value = 0 },
        new DebugSetting() { Name = "武器全部ゲット", Value = 0 },
        new DebugSetting() { Name = "ダメージ数値表示", Value = 0 },
        new DebugSetting() { Name = "ステージ変更", Value = 0, MaxValue = 8 },
        new DebugSetting() { Name = "シナリオフラグリセット", Value = 0 },
        new DebugSetting() { Name = "エフェクト", Value = 1 },
        new DebugSetting() { Name = "周回数", Value = 0, MaxValue = 11 },
        new DebugSetting() { Name = "ステージNo", Value = 0, MaxValue = 8 },
        new DebugSetting() { Name = "フェーズNo", Value = 0, MaxValue = 21 },
        new DebugSetting() { Name = "シナリオテスト", Value = 0 },
        new DebugSetting() { Name = "シナリオスキップ", Value = 0 },
    };

        /// <summary>
        /// Every accessor indexes the static _DebugSetting array by the ContentId value, so the
        /// array entries must stay in the enum's order. Max equals the entry count, 16, and has no
        /// entry of its own. This returns the entry's subject as an observable.
        /// </summary>
        public IObservable<int> GetEventChangeValue(DevelopSystem.ContentId id)
        {
            return _DebugSetting[(int)id].StreamChangeValue;
        }

        /// <summary>
        /// Disposes the subject of that entry, ending its stream for all of its subscribers.
        /// </summary>
        public void RemoveEventChangeValue(DevelopSystem.ContentId id)
        {
            _DebugSetting[(int)id].StreamChangeValue.Dispose();
        }

        /// <summary>
        /// Stores the value without checking it against MaxValue; subscribers hear of the change
        /// only when onnext is true.
        /// </summary>
        public void SetValue(DevelopSystem.ContentId id, int value, bool onnext = false)
        {
            _DebugSetting[(int)id].Value = value;

            if (onnext)
            {
                _DebugSetting[(int)id].StreamChangeValue.OnNext(value);
            }
        }

        /// <summary>
        /// Any non-zero value counts as on, so multi-step entries such as StageChange are on from 1
        /// upward.
        /// </summary>
        public bool IsOn(DevelopSystem.ContentId id)
        {
            return _DebugSetting[(int)id].Value != 0;
        }

        public int GetValue(DevelopSystem.ContentId id)
        {
            return _DebugSetting[(int)id].Value;
        }

        private void Awake()
        {
            // Destroys the object as soon as it wakes; Unity carries out the destruction at the
            // end of the current frame.
            Destroy(gameObject);
        }

        private void Start()
        {
            // Starts the first FPS window from real time, which keeps counting while timeScale is
            // zero.
            _OldTime = Time.realtimeSinceStartup;

            SetSetting();
        }

        
        private void Update()
        {
            if (IsOn(ContentId.Fps))
            {
                // FPS
                ++_Frame;
                // Real time is used so the rate still updates while OnTapMenu has set timeScale to
                // zero.
                float time = Time.realtimeSinceStartup - _OldTime;
                if (time >= Interval)
                {
                    // For example, 30 frames over 0.5 seconds gives 60, shown as FPS:60.00.
                    _FrameRate = _Frame / time;
                    _TextFps.text = string.Format("FPS:{0:f2}", _FrameRate);

                    _OldTime = Time.realtimeSinceStartup;
                    _Frame = 0;
                }
            }
            else
            {
                // Clearing the text every frame keeps the readout blank while the FPS entry is
                // off; the frame count keeps its last value.
                _TextFps.text = "";
            }


            // This is rechecked every frame, so the canvas is bound to Camera.main again whenever
            // its camera becomes null.
            if (_Canvas.worldCamera == null)
            {
                _Canvas.worldCamera = Camera.main;
            }
        }

        /// <summary>
        /// Toggles the debug menu and pauses the game while it is open by setting timeScale to 0,
        /// restoring 1 on close; OnGUI draws only while _UI is active.
        /// </summary>
        public void OnTapMenu()
        {
            if (_UI.activeSelf)
            {
                Time.timeScale = 1.0f;
                _UI.SetActive(false);

            }
            else
            {
                Time.timeScale = 0.0f;
                _UI.SetActive(true);

            }
        }



        // 実機確認用
        public void OnGUI()
        {
            if (!_UI.activeSelf)
            {
                return;
            }

            // Scales the immediate-mode GUI from the Resolution reference size to the actual
            // screen, so the fixed coordinates below are in reference units.
            GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / Resolution.ScreenW, Screen.height / Resolution.ScreenH), Vector2.zero);

            GUIStyleState style = new GUIStyleState();
            GUIStyle styleGUI = new GUIStyle();
            style.textColor = Color.white;
            styleGUI.fontSize = 50;
            styleGUI.normal = style;

            // ボタン＋数値を、可変長にして表示する。
            Vector2 pos = new Vector2(120, 300);
            // Rows start at (120, 300) and each takes 80 units; the value label sits 600 units to
            // the right of its button.
            Vector2 size = new Vector2(1000, 80);
            foreach (DebugSetting set in _DebugSetting)
            {
                // An entry with an empty name leaves a blank row as a spacer.
                if (string.IsNullOrEmpty(set.Name))
                {
                    pos.y += size.y;
                }
                else
                {
                    Vector2 dtText = new Vector2(pos.x + 600, pos.y);

                    // A GetText delegate, when set, replaces the default ON/OFF text.
                    string writetext = (set.GetText != null) ? set.GetText() : (set.Value == 0) ? "OFF" : "ON";
                    GUI.Label(new Rect(dtText, size), writetext, styleGUI);

                    if (GUI.Button(new Rect(pos, size), set.Name, styleGUI))
                    {
                        // Cycles the value modulo MaxValue: with the default of 2 it flips between
                        // 0 and 1, while StageChange with 8 runs from 0 through 7 and then back to
                        // 0.
                        set.Value = (set.Value + 1) % set.MaxValue;
                        // The new value is pushed only when something is subscribed.
                        if (set.StreamChangeValue.HasObservers)
                        {
                            set.StreamChangeValue?.OnNext(set.Value);
                        }
                    }
                    pos.y += size.y;
                }
            }
            // Restores the GUI matrix so this scaling does not carry over to other OnGUI drawing.
            GUI.matrix = Matrix4x4.identity;
        }

        /// <summary>
        /// Runs from Start and installs text delegates for the four multi-step entries: a value of
        /// 0 reads as "-----" or OFF, and other values read as stage, round or phase labels.
        /// </summary>
        private void SetSetting()
        {
            _DebugSetting[(int)DevelopSystem.ContentId.StageChange].GetText = delegate ()
            {
                int value = _DebugSetting[(int)DevelopSystem.ContentId.StageChange].Value;
                return (value == 0) ? "-----" : string.Format("Stage {0}", value);
            };

            _DebugSetting[(int)DevelopSystem.ContentId.SetRound].GetText = delegate ()
            {
                int value = _DebugSetting[(int)DevelopSystem.ContentId.SetRound].Value;
                return (value == 0) ? "OFF" : string.Format("{0}週目", value);
            };
            _DebugSetting[(int)DevelopSystem.ContentId.SetStageNo].GetText = delegate ()
            {
                int value = _DebugSetting[(int)DevelopSystem.ContentId.SetStageNo].Value;
                return (value == 0) ? "OFF" : string.Format("Stage {0}", value);
            };
            _DebugSetting[(int)DevelopSystem.ContentId.SetPhaseNo].GetText = delegate ()
            {
                int value = _DebugSetting[(int)DevelopSystem.ContentId.SetPhaseNo].Value;
                return (value == 0) ? "OFF" : string.Format("Phase {0}", value);
            };
        }


        /// <summary>
        /// One menu row: its label, its current value, MaxValue as the exclusive bound for cycling,
        /// an optional text delegate, and a subject that reports value changes.
        /// </summary>
        private class DebugSetting
        {
            public delegate string DelegateText();


            private string _Name;
            private int _Value = 0;
            private int _MaxValue = 2;
            private DelegateText _GetText;

            private Subject<int> _StreamChangeValue = new Subject<int>();

            public string Name { get { return _Name; } set { _Name = value; } }
            public int Value { get { return _Value; } set { _Value = value; } }
            public int MaxValue { get { return _MaxValue; } set { _MaxValue = value; } }
            public DelegateText GetText { get { return _GetText; } set { _GetText = value; } }

            public Subject<int> StreamChangeValue { get { return _StreamChangeValue; } }
        }

        /// <summary>
        /// The values index _DebugSetting directly; Max marks the entry count and has no entry.
        /// </summary>
        public enum ContentId
        {
            Fps = 0,
            ShowDebugInfo,
            Ads,
            Coin_x10,
            Coin0,
            WeaponLvReset,
            WeaponAllGet,
            ShowDamage,
            StageChange,
            ResetScenarioFlag,
            NoEffect,
            SetRound,
            SetStageNo,
            SetPhaseNo,
            ScenarioTest,
            ScenarioSkip,
            Max,
        }
    }
}
