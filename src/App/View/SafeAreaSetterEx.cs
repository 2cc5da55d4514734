/*
 * On tall screens, gives each ButtonClose under this object its own SafeAreaSetter, inactive ones
 * included and none inside a CommonPopup, then removes itself.
 */
using System.Linq;

namespace UnityGame.App.View
{
    public class SafeAreaSetterEx : SafeAreaSetter
    {
        protected override void Awake()
        {
            if (UnityGame.Ad.AdUtility.IsVerticallyLong())
            {
                gameObject.GetComponentsInChildren<UnityEngine.UI.Button>(true).Where(x => x.name.Equals("ButtonClose")).Where(x => x.GetComponentInParent<CommonPopup>() == null).ToList().ForEach(x => x.gameObject.AddComponent<SafeAreaSetter>());
            }

            Destroy(this);
        }
    }
}
