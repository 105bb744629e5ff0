// Stand-in for OpenIAB's billing event component: present in the scene, does nothing.
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour
{
}
