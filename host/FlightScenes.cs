// Aircraft parts only some classes look up (swing wings, vertical engines, propellers, JATO), and the level's shadow projector.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void AircraftParts(Aircraft a)
        {
            Transform t = a.transform;
            a.goAileronLeft = Obj("AileronLeft", t); a.goAileronRight = Obj("AileronRight", t);
            a.WingLeft = Obj("WingLeft", t).transform; a.WingRight = Obj("WingRight", t).transform;
            switch (a)
            {
                case Aircraft_F14 f14: f14.Shadow_F14a = new Material((Shader)null); f14.Shadow_F14b = new Material((Shader)null); break;
                case Aircraft_F35 f35:
                    f35.VerticalEngine = new[] { Obj("VerticalEngine", t).transform };
                    f35.VerticalEngineLidDx = new[] { Obj("LidDx", t).transform };
                    f35.VerticalEngineLidSx = new[] { Obj("LidSx", t).transform };
                    f35.goFan = Obj("Fan", t);
                    break;
                case Aircraft_HAR har: har.VerticalEngine1 = Obj("VerticalEngine1", t).transform; har.VerticalEngine2 = Obj("VerticalEngine2", t).transform; break;
                case Aircraft_C130 c130:
                    c130.goElica_dx = Obj("Elica_dx", t); c130.goElica_sx = Obj("Elica_sx", t); c130.goElica_dx1 = Obj("Elica_dx1", t); c130.goElica_sx1 = Obj("Elica_sx1", t);
                    c130.jatos = new[] { Add<ParticleSystem>(Obj("Jato", t)) };
                    c130.jatoburns = new[] { Obj("JatoBurn", t) };
                    c130.AudioJATO = Add<AudioSource>(Obj("AudioJATO", t));
                    c130.MaxJATOPower = 80000;   // N, the rockets' thrust for their 15 s
                    break;
            }
        }

        // The in-flight JATO button: Aircraft_C130.Rocket has no caller in the code, so a scene button fires it.
        static void JatoButton(Transform inGame)
        {
            Button("JATO", inGame, () => { var c130 = Level.ActiveLevel.ActiveAircraft as Aircraft_C130; if (c130 != null) c130.Rocket(); });
        }

        static GameObject Shadow()
        {
            GameObject go = Obj("Shadow");
            Add<Projector>(go, p => p.material = new Material((Shader)null));
            return go;
        }
    }
}
