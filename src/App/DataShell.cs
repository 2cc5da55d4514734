/*
 * An asset created from the Biohazard/Shell menu that holds a serialized list of shell data
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;



namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/Shell")]
    public class DataShell : DataBase
    {
        public List<ShellData>      ShellList;
    }
}
