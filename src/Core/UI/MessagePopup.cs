using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// システムメッセージ画面.
	/// </summary>
	public class MessagePopup : UIBase
	{
		/// <summary>
		/// タイトルのGameObject.
		/// </summary>
		[SerializeField]
		private Text _TextTitle = null;

		/// <summary>
		/// コメント.
		/// </summary>
		[SerializeField]
		private Text _TextComment = null;

		/// <summary>
		/// 画面が開き始める時や.
		/// </summary>
		public override void OnOpen()
		{
			base.OnOpen();

			// Expects ArgmentObject to hold a PopupParam; any other type makes param null and the
			// next line throws.
			var param = _PopupParam.ArgmentObject as PopupParam;

			_TextTitle.text = param.Title;
			_TextComment.text = param.Comment;

			// Waits for the first LateUpdate so preferredHeight reflects the new text's layout.
			this.gameObject.LateUpdateAsObservable()
				.First()
				.Subscribe(_ =>
					{
						// テキストの位置を整える.
						var rt = _TextComment.gameObject.GetRectTransform();
						var size = rt.sizeDelta;
						size.y = _TextComment.preferredHeight;
						rt.sizeDelta = size;
						// Grows the comment box to its text height and shifts it down by half that
						// height, e.g. 120 high gives y = -60.
						rt.SetAnchoredPositionY(-size.y * 0.5f);
					});
		}

		/// <summary>
		/// パラメータ.
		/// </summary>
		public class PopupParam
		{
			/// <summary>
			/// Gets or sets the title.
			/// </summary>
			/// <value>The title.</value>
			public string Title { get; set; }

			/// <summary>
			/// Gets or sets the comment.
			/// </summary>
			/// <value>The comment.</value>
			public string Comment { get; set; }
		}
	}
}
