using UniRx;
using UnityGame.Utility;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// Subclasses share one instance through Singleton&lt;PopupSystem&gt;.
	/// </summary>
	public abstract class PopupSystem : Singleton<PopupSystem>
	{
		/// <summary>
		/// ストリーム
		/// テスト用
		/// 少々行儀が悪いかも
		/// </summary>
		private readonly Subject<Param2<string, PopupParam>> _StreamPopup = new Subject<Param2<string, PopupParam>>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected PopupSystem()
		{
		}

		/// <summary>
		/// ストリーム
		/// テスト用
		/// 少々行儀が悪いかも
		/// </summary>
		public Subject<Param2<string, PopupParam>> StreamPopup
		{
			get
			{
				return _StreamPopup;
			}
		}

		/// <summary>
		/// ポップアップを表示する
		/// </summary>
		/// <param name="name">名前指定</param>
		/// <param name="param">指定がなければnew</param>
		public PopupParam Show(string name, PopupParam param = null)
		{
			// A null param becomes a fresh one, so the return value is never null and setters can
			// be chained on it.
			param = param ?? new PopupParam();

			// テストコード
			StreamPopup.OnNext(new Param2<string, PopupParam>(name, param));

			// Subscribers get this same instance, so callbacks set on it after Show returns still
			// reach them.
			return param;
		}
	}
}
