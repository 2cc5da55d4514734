/*
 * Drives a slider that shows battle phase progress from GameController's phase stream and places a
 * boss marker along it. Only data with at least two BossPhaseIndex entries is used: entry 1 is the
 * total phase count and entry 0 the boss phase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;

using Core = UnityGame.Core;

namespace UnityGame.App.View
{
    public class PhaseGauge : MonoBehaviour
    {
		[SerializeField]
		private RectTransform _GaugeAll = null;

		[SerializeField]
		private RectTransform _ImageBoss1 = null;

		void Start()
        {
            var gauge = GetComponent<Slider>();
			var id = -1;
			// The marker's starting x serves as a margin kept on both ends of the gauge.
			var bias = _ImageBoss1.anchoredPosition.x;

            Core.Singleton<GameController>.Instance.StreamPhaseGauge.Where(data => data.BossPhaseIndex.Count >= 2).Subscribe(data =>
            {
				// With a width of 500 and a bias of 20 the usable width is 460; phases [3,10] give
				// a weight of 46 and posx 158.
				var width = _GaugeAll.sizeDelta.x - bias * 2;
				var weight = (width / data.BossPhaseIndex[1]);

				//左基準の位置調整
				var posx = (weight * data.BossPhaseIndex[0]) + bias;
			   	_ImageBoss1.SetAnchoredPositionX(posx);
				_ImageBoss1.gameObject.SetActive(true);

				var value = (float)data.CurrentPhaseIndex / data.BossPhaseIndex[1];

				// Cancels the previous tween so the slider follows only the latest value; the
				// first id is -1.
				LeanTween.cancel(id);
				id = LeanTween.value(gauge.value, value, 0.5f).setOnUpdate((v)=>{ gauge.value = v; }).uniqueId;
			});
        }

        public class Data
        {
            public int CurrentPhaseIndex { get; set; }

            public List<int> BossPhaseIndex { get; set; } = new List<int>();
        }
    }
}
