/*
 * Extension methods that overwrite chosen channels of a SpriteRenderer's color while copying the
 * other channels from its current color. Each method fills one shared static Color, _Cache, and
 * assigns it to the renderer. Because UnityEngine.Color is a struct, the assignment copies the
 * value, so the renderer keeps no link to the cache. SetSprite looks up the renderer through
 * GetSpriteRenderer on every call rather than storing it.
 */
using UnityEngine;

namespace UnityGame.Core
{
    public static class SpriteRendererExtension
    {
        static private Color _Cache = new Color();

        static public void SetColor(this SpriteRenderer sprite, float r, float g, float b)
        {
            _Cache.r = r;
            _Cache.g = g;
            _Cache.b = b;
            // This three-channel overload keeps the existing alpha, while the four-channel
            // overload below replaces alpha as well.
            _Cache.a = sprite.color.a;

            sprite.color = _Cache;
        }

        static public void SetColor(this SpriteRenderer sprite, float r, float g, float b, float a)
        {
            _Cache.r = r;
            _Cache.g = g;
            _Cache.b = b;
            _Cache.a = a;

            sprite.color = _Cache;
        }

        static public void SetColorR(this SpriteRenderer sprite, float r)
        {
            _Cache.r = r;
            _Cache.g = sprite.color.g;
            _Cache.b = sprite.color.b;
            _Cache.a = sprite.color.a;

            sprite.color = _Cache;
        }

        static public void SetColorG(this SpriteRenderer sprite, float g)
        {
            _Cache.r = sprite.color.r;
            _Cache.g = g;
            _Cache.b = sprite.color.b;
            _Cache.a = sprite.color.a;

            sprite.color = _Cache;
        }

        static public void SetColorB(this SpriteRenderer sprite, float b)
        {
            _Cache.r = sprite.color.r;
            _Cache.g = sprite.color.g;
            _Cache.b = b;
            _Cache.a = sprite.color.a;

            sprite.color = _Cache;
        }

        static public void SetColorA(this SpriteRenderer sprite, float a)
        {
            _Cache.r = sprite.color.r;
            _Cache.g = sprite.color.g;
            _Cache.b = sprite.color.b;
            _Cache.a = a;

            sprite.color = _Cache;
        }

        /// <summary>
        /// SpriteRendererをキャッシュせずにSpriteを設定
        /// </summary>
        /// <param name="sprite"></param>
        static public void SetSprite(this GameObject go, Sprite sprite)
        {
            go.GetSpriteRenderer().sprite = sprite;
        }
    }
}
