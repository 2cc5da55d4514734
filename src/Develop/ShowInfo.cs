/*
 * An empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace UnityGame.Develop
{
    public class ShowInfo : MonoBehaviour
    {
    }
}
