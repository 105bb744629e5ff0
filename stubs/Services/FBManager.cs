// Stand-in for the Facebook SDK wrapper: prints what it was asked.
using UnityEngine;

namespace Rooster
{
public class FBManager : Singleton<FBManager>
{
    public void InviteFriend() { Engine.Log("[Facebook] InviteFriend"); }
}
}
