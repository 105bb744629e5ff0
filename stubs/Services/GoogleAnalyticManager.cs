// Stand-in for the Google Analytics wrapper: prints what it was asked.
using UnityEngine;

namespace Rooster
{
public class GoogleAnalyticManager : Singleton<GoogleAnalyticManager>
{
    public void Init() { Engine.Log("[Analytics] Init"); }
    public void ReportEvent(EventCategory category, string label) { Engine.Log("[Analytics] " + category + ": " + label); }
}
}
