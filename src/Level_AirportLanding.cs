/*
 * Builds a three-step airport landing level on top of the replay-recording level: fly to an
 * airport, land there, then fly freely. The airport is drawn at random from the scenario whose
 * scene name matches the active scene. If no scenario matches, the name stays "ARP1". That one
 * name both finds the target object and labels the fly-to and landing steps, so the two steps
 * always share the same airport.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class Level_AirportLanding : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        // --- Selezione Airport random dalla scena corrente ---
        string aeroportoScelto = "ARP1"; // fallback
        string ScenaAttiva = SceneManager.GetActiveScene().name;
        // Scenarios are matched by exact scene name, and the first match wins. When nothing
        // matches, FirstOrDefault gives null and the fallback name is kept.
        ScenarioItem scenario = Master.ScenariosAvailable.FirstOrDefault(a => a.Scene == ScenaAttiva);
        if (scenario != null)
        {
            aeroportoScelto = scenario.GetRandomAirport();
        }

        LevelStep_FlyTo flyToStep = new LevelStep_FlyTo();
        // GameObject.Find returns null when no active object has the chosen name. The step is
        // still added with that null target.
        flyToStep.TargetGO = GameObject.Find(aeroportoScelto);
        flyToStep.TargetName = aeroportoScelto;
        flyToStep.MessageBriefing = Localization.Get("msg_flytoairbase");
        flyToStep.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
        // Distance is 5000 here. The carrier approaches in this document use 3000 and the
        // challenge fly-to steps use 500.
        flyToStep.Distance = 5000f;
        flyToStep.AudioClipName = "flyairbase";
        Steps.Add(flyToStep);

        LevelStep_LandingAirbase landingAirbaseStep = new LevelStep_LandingAirbase();
        landingAirbaseStep.TargetGO = GameObject.Find(aeroportoScelto);
        landingAirbaseStep.TargetName = aeroportoScelto;
        landingAirbaseStep.MessageBriefing = Localization.Get("msg_landonairbase");
        landingAirbaseStep.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        landingAirbaseStep.AudioClipName = "landairbase";
        Steps.Add(landingAirbaseStep);

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);
    }
}
