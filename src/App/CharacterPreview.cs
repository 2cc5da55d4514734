/*
 * Runs a weapon preview that shows while any of its views is active. OuterScreenSetter calls
 * SetupScreenPos again each time the IObservablePropFloat on its GameObject emits. Preview keeps
 * its children hidden until a _View object activates. While hidden it records the weapon number
 * for each slot from StreamEquip; while shown it rebuilds the equipped weapons through Weapon, and
 * WeaponDetails can swap in a single weapon. The lambdas share isActive, weaponDetail and
 * showCounter as captured locals, so each gates the other subscriptions.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App.View;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	public class OuterScreenSetter : ActionBase
	{

		void Start()
		{


			var observer = base.GetComponent<IObservablePropFloat>();

			observer.OnStreamPropFloat().Subscribe(_ => {
				SetupScreenPos();
			});

		}
	}


	public class Preview : ActionBase
	{
		[SerializeField]
		private GameObject[] _View = null;

		[SerializeField]
		private Camera _CameraPreview = null;

		[SerializeField]
		private WeaponDetails _WeaponDetails = null;

		/// <summary>
		/// Last weapon number seen for each slot, compared against StreamEquip; a slot must be 0..2
		/// to index this array.
		/// </summary>
		private int[] _SlotWeaponNo = new int[3];

		void Start()
		{
			var weapon = GetComponentInChildren<Weapon>(true);

			bool isActive = false;
			GameObject weaponDetail = null;

			for(int i = 0; i < transform.childCount; ++i)
			{
				// 混乱を防ぐため
				transform.GetChild(i).gameObject.SetActive(false);

			}



			// Rebuilds every equipped weapon, then calls OnPreview(-1) on each IPreviewWeapon
			// child through NextFrameAction.
			UnityAction applayWeapon = () => {

				weapon.DestroyWeapon();
				weapon.CreateWeapon();

				NextFrameAction(() => {

					this.GetComponentsInChildren<IPreviewWeapon>().ToList().ForEach(i =>{

						i.OnPreview(-1);
					});
				});

			};

			Singleton<GameController>.Instance.StreamEquip.Where(_ => isActive == false).Subscribe(data => {
				_SlotWeaponNo[data.Slot] = data.WeaponParameter.Weapon.No;
			});
			// Both filters are checked when the event arrives: only while shown and with no detail
			// weapon open. The one-frame delay lets Weapon, which also subscribes to StreamEquip,
			// store the new entry before CreateWeapon reads it.
			Singleton<GameController>.Instance.StreamEquip.Where(_ => isActive == true).Where(_ => weaponDetail == null).DelayFrame(1).Subscribe(data => {

				// 保持していた装備を見て
				// 変更があれば装備をさせる

				//変更前と装備後が違う場合
				if (data.WeaponParameter.Weapon.No != _SlotWeaponNo[data.Slot]){
					_SlotWeaponNo[data.Slot] = data.WeaponParameter.Weapon.No;
					applayWeapon();
				}

			});


			// Counts the active views: two activations give 2, and one deactivation leaves 1 and
			// keeps the preview. The second deactivation drops the count to 0 and hides the
			// preview.
			int showCounter = 0;
			this._View.Select(view => view.GetComponent<IPreview>()).ToList().ForEach(stream =>{

				stream.OnActivated().Where(b=>b).Subscribe(_ =>{

					showCounter++;

					isActive = true;

					Destroy(weaponDetail);
					weaponDetail = null;

					applayWeapon();
					SetupScreenPos(_CameraPreview);

					//いっこ前のシーンに移動した時 ViewのOnActivatedによってリソースが見えてしまうので制御
					for(int i = 0; i < transform.childCount; ++i)
					{
						transform.GetChild(i).gameObject.SetActive(true);
					}
				});

				stream.OnActivated().Where(b=>!b).Do(_=>{
					showCounter--;
				}).Where(_=>showCounter <= 0).Subscribe(_ =>{
					showCounter = 0;
					isActive = false;
					weapon.DestroyWeapon();
					SetupScreenPos();

					//移動した際にResourcesが画面に映ってしまうので制御
					for(int i = 0; i < transform.childCount; ++i)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
				});

			});
			// A non-null weapon replaces the equipped set with one detail weapon, and while it
			// exists equip rebuilds are blocked; null goes back to the equipped set.
			_WeaponDetails.StreamWeapon.Subscribe(param =>{

				Destroy(weaponDetail);
				weaponDetail = null;

				if (param != null){


					weapon.DestroyWeapon();
					var prefab = Resources.Load<GameObject>(weapon.GetWeaponPrefab(param));

					weaponDetail = Instantiate(prefab, transform);
					weaponDetail.name = string.Format("Weapon{0}", param.Weapon.No);
					var iDelivery = weaponDetail.GetComponent<IDeliveryWeaponParameter>();
					if (iDelivery != null){
						iDelivery.SetDelivaryWeaponParameter(param);
					}

					NextFrameAction(() =>
						{

							this.GetComponentsInChildren<IPreviewWeapon>().ToList().ForEach(i =>
								{

									i.OnPreview(-1);
								});
						});

				}else{
					applayWeapon();
				}

			});


		}

	}
}
