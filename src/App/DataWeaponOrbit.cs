/*
 * An asset created from the Biohazard/WeaponOrbit menu that holds a serialized list of orbit data
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/WeaponOrbit")]
    public class DataWeaponOrbit : DataBase
    {
        public List<OrbitData>       Orbit;
    }
}
