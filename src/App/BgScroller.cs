/*
 * Scrolls a background material by two independent offset pairs each frame. _OffsetX/Y move at the
 * fixed _Speed. _ScrollX/Y move at a rate that the game status stream switches: _Scroll on Init,
 * _ScrollSlow on GameOver. The shader alpha comes from the inspector in Awake and can be replaced
 * later through IRecieveEventObject.
 */
namespace UnityGame.App
{
    using UnityEngine;

    using UniRx;

    using UnityGame.Core;

    public class BgScroller : MonoBehaviour, IRecieveEventObject
    {
        [SerializeField] private Vector2 _Speed = Vector2.zero;
        [SerializeField] private Vector2 _Scroll = Vector2.zero;
        [SerializeField] private Vector2 _ScrollSlow = Vector2.zero;
        [Range(0, 1f), SerializeField] private float _Alpha = 1f;

        private const string TextureName = "_MainTex";

        private Material _Mat;
        private Vector2 _ScrollSpeed;

        private void Awake()
        {
            // Renderer.material gives this renderer its own material instance, so the values
            // written below don't change other objects sharing the asset.
            _Mat = GetComponent<Renderer>().material;
            _Mat.SetFloat("_Alpha", _Alpha);
        }

        private void Start()
        {
            var status = Singleton<GameController>.Instance.StreamStatus;

            status.Where(s => s == GameStatus.Init).Subscribe((_) => _ScrollSpeed = _Scroll);
            status.Where(s => s == GameStatus.GameOver).Subscribe((_) => _ScrollSpeed = _ScrollSlow);

            // Set directly as well, so scrolling runs at normal speed before any status arrives.
            _ScrollSpeed = _Scroll;
        }

        private void Update()
        {
            var x = _Mat.GetFloat("_OffsetX");
            var y = _Mat.GetFloat("_OffsetY");

            // Mathf.Repeat wraps into [0,1), e.g. 0.95 + 0.1 gives 0.05, so the offset never grows
            // without bound.
            x = Mathf.Repeat(x + Time.deltaTime * _Speed.x, 1.0f);
            y = Mathf.Repeat(y + Time.deltaTime * _Speed.y, 1.0f);

            _Mat.SetFloat("_OffsetX", x);
            _Mat.SetFloat("_OffsetY", y);

            var sx = _Mat.GetFloat("_ScrollX");
            var sy = _Mat.GetFloat("_ScrollY");

            sx = Mathf.Repeat(sx + Time.deltaTime * _ScrollSpeed.x, 1.0f);
            sy = Mathf.Repeat(sy + Time.deltaTime * _ScrollSpeed.y, 1.0f);

            _Mat.SetFloat("_ScrollX", sx);
            _Mat.SetFloat("_ScrollY", sy);
        }

        // IRecieveEventObject
        void IRecieveEventObject.OnReceive(object obj)
        {
            // The payload is unboxed as float, so any other type, even a boxed double, throws
            // InvalidCastException.
            _Mat.SetFloat("_Alpha", (float)obj);
        }
    }
}
