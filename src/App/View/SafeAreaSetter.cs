/*
 * Shifts or shrinks a UI element for tall screens once at Awake, then removes its own component.
 * In scaling mode it trims the height and lowers the element. Otherwise it moves the element away
 * from the top or bottom edge by the ad safe-area margins.
 */
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class SafeAreaSetter : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private bool _IsScaling = false;
        protected virtual void Awake()
        {
            if (UnityGame.Ad.AdUtility.IsVerticallyLong())
            {
                if (_IsScaling)
                {
                    AdjustScaling(gameObject);
                }
                else
                {
                    AdjustPosition(gameObject);
                }
            }
            Destroy(this);
        }

        protected void AdjustPosition(UnityEngine.GameObject go)
        {
            var rt = go.GetComponent<UnityEngine.RectTransform>();
            // The direction depends on world y: above zero moves the element down by the header
            // margin, below zero moves it up by the footer margin, and exactly zero leaves it in
            // place.
            if (transform.position.y > 0.0f)
            {
                rt.AddAnchoredPositionY(-UnityGame.Ad.AdUtility.SafeAreaMarginHeader);
            }
            else if (transform.position.y < 0.0f)
            {
                rt.AddAnchoredPositionY(UnityGame.Ad.AdUtility.SafeAreaMarginFooter);
            }
        }

        protected void AdjustScaling(UnityEngine.GameObject go)
        {
            var rt = go.GetComponent<UnityEngine.RectTransform>();
            var v = rt.sizeDelta;
            v.y -= 234.0f;
            rt.sizeDelta = v;
            rt.AddAnchoredPositionY(-30.0f);
        }
    }
}
