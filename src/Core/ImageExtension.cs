/*
 * Extension helpers that change one or more channels of a UI Image's color and keep the rest, plus
 * sprite get/set through a GameObject's Image. Each color setter fills a single shared static
 * Color, then assigns it. Color is a struct, so the assignment copies it and reusing the field
 * carries nothing from one image to another.
 */
namespace UnityGame.Core
{
    using UnityEngine;
    using UnityEngine.UI;

    public static class ImageExtension
    {
        private static Color _Cache = new Color();

        public static void SetColor(this Image image, float r, float g, float b)
        {
            _Cache.r = r;
            _Cache.g = g;
            _Cache.b = b;
            // The three-channel overload keeps the image's current alpha.
            _Cache.a = image.color.a;
            image.color = _Cache;
        }

        public static void SetColor(this Image image, float r, float g, float b, float a)
        {
            _Cache.r = r;
            _Cache.g = g;
            _Cache.b = b;
            _Cache.a = a;
            image.color = _Cache;
        }

        public static void SetColorR(this Image image, float r)
        {
            // Each image.color read returns the current color, so e.g. SetColorR(1) on (0.2, 0.4,
            // 0.6, 0.5) gives (1, 0.4, 0.6, 0.5).
            _Cache.r = r;
            _Cache.g = image.color.g;
            _Cache.b = image.color.b;
            _Cache.a = image.color.a;

            image.color = _Cache;
        }

        public static void SetColorG(this Image image, float g)
        {
            _Cache.r = image.color.r;
            _Cache.g = g;
            _Cache.b = image.color.b;
            _Cache.a = image.color.a;

            image.color = _Cache;
        }

        public static void SetColorB(this Image image, float b)
        {
            _Cache.r = image.color.r;
            _Cache.g = image.color.g;
            _Cache.b = b;
            _Cache.a = image.color.a;

            image.color = _Cache;
        }

        public static void SetColorA(this Image image, float a)
        {
            _Cache.r = image.color.r;
            _Cache.g = image.color.g;
            _Cache.b = image.color.b;
            _Cache.a = a;

            image.color = _Cache;
        }

        public static void SetSprite(this GameObject go, Sprite sprite)
        {
            go.GetImage().sprite = sprite;
        }

        public static Sprite GetSprite(this GameObject go)
        {
            return go.GetImage().sprite;
        }
    }
}
