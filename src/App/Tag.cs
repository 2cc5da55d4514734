/*
 * Holds string constants grouped in nested classes. Each nested group joins a private prefix to a
 * name, so Unit.Player is "Unit/Player" and Pooler.ShellEnemy is "Pooler/ShellEnemy". Only Camera,
 * CountDown and CanvasUI are plain literals, and Camera holds Unity's built-in MainCamera tag.
 */
namespace UnityGame.App
{
    /// <summary>
    /// タグ.
    /// </summary>
    public class Tag
    {
        /// <summary>カメラタグ.</summary>
        public const string Camera    = "MainCamera";
        /// <summary>カウントダウンタグ.</summary>
        public const string CountDown = "CountDown";
        /// <summary>UIキャンバス.</summary>
        public const string CanvasUI = "CanvasUI";

        /// <summary>
        /// ユニットタグ.
        /// </summary>
        public class Unit
        {
            /// <summary>固定値.</summary>
            private const string Fixed = "Unit/";

            /// <summary>プレイヤー.</summary>
            public const string Player     = Fixed + "Player";
            /// <summary>プレイヤー弾.</summary>
            public const string Shell      = Fixed + "Shell";
            /// <summary>敵.</summary>
            public const string Enemy      = Fixed + "Enemy";
            /// <summary>敵の弾.</summary>
            public const string EnemyShell = Fixed + "EnemyShell";
        }
    
        /// <summary>
        /// プールタグ.
        /// </summary>
        public class Pooler
        {
            /// <summary>固定値.</summary>
            private const string Fixed = "Pooler/";
            
            /// <summary>弾.</summary>
            public const string Shell      = Fixed + "Shell";
            /// <summary>エネミー.</summary>
            public const string Enemy      = Fixed + "Enemy";
            /// <summary>敵の弾.</summary>
            public const string ShellEnemy = Fixed + "ShellEnemy";
        }

        /// <summary>
        /// Tutorial values join two prefixes: the outer Fixed and a per-group Prefix.
        /// </summary>
        public class Tutorial
        {
            /// <summary>
            /// Private, yet the nested classes read it because nested types can access their
            /// containing type's private members.
            /// </summary>
            private const string Fixed = "Tutorial/";

            public class Result
            {
                private const string Prefix = "Result/";
                /// <summary>
                /// Resolves to "Tutorial/Result/Custom".
                /// </summary>
                public const string Custom = Fixed + Prefix + "Custom";
                public const string Retry = Fixed + Prefix + "Retry";
                public const string Gacha = Fixed + Prefix + "Gacha";
            }

            public class Enhancement
            {
                private const string Prefix = "Enhancement/";
                /// <summary>
                /// Named with an underscore because a C# member cannot share its enclosing type's
                /// name; the value is "Tutorial/Enhancement/Enhancement".
                /// </summary>
                public const string _Enhancement = Fixed + Prefix + "Enhancement";
                public const string Equipment = Fixed + Prefix + "Equipment";
                public const string Back = Fixed + Prefix + "Back";
            }

            public class Equipment
            {
                private const string Prefix = "Equipment/";
                public const string Slot2 = Fixed + Prefix + "Slot2";
                public const string WeaponList = Fixed + Prefix + "WeaponList";
                /// <summary>
                /// Back exists in several groups, and the prefix keeps each distinct, e.g.
                /// "Tutorial/Equipment/Back" versus "Tutorial/Enhancement/Back".
                /// </summary>
                public const string Back = Fixed + Prefix + "Back";
            }

            public class WeaponDetail
            {
                private const string Prefix = "WeaponDetail/";
                public const string Equipment = Fixed + Prefix + "Equipment";
                public const string Enhancement = Fixed + Prefix + "Enhancement";
                public const string Back = Fixed + Prefix + "Back";
            }

            public class Gacha
            {
                private const string Prefix = "Gacha/";
                /// <summary>
                /// Gives "Tutorial/Gacha/Gacha"; a member named Gacha would clash with its class.
                /// </summary>
                public const string GachaBtn = Fixed + Prefix + "Gacha";
                public const string Back = Fixed + Prefix + "Back";
            }

            public class Hud
            {
                private const string Prefix = "Hud/";
                public const string WeaponGauge = Fixed + Prefix + "WeaponGauge";
                /// <summary>
                /// Extends the gauge key to "Tutorial/Hud/WeaponGaugeFull".
                /// </summary>
                public const string WeaponGaugeFull = Fixed + Prefix + "WeaponGaugeFull";
            }
        }
    }
}
