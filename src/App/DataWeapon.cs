/*
 * An asset created from the Biohazard/Weapon menu that holds a serialized list of weapon data
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;



namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/Weapon")]
    public class DataWeapon : DataBase
    {
        public List<WeaponData>     WeaponList;
    }
}
