/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;



namespace Game
{
    public class AsyncLoader : MonoBehaviour
    {
       
    }
}
