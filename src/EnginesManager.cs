/*
 * Gathers the child Engine components once on wake and aggregates them. It returns the average
 * delivered power plus a balance sum weighted per engine, and it averages or broadcasts the
 * requested power across all engines.
 */
using UnityEngine;

public class EnginesManager : MonoBehaviour {

    public struct EnginePowerResult
    {
        public float powerFactor;
        public float powerBalance;

    }

    private Engine[] engines;

    void Awake()
    {
        engines = GetComponentsInChildren<Engine>();
    }

    public EnginePowerResult getPowerFactor()
    {
        EnginePowerResult result;

        result.powerFactor = 0;
        result.powerBalance = 0;

        // With no fuel left, both the factor and the balance are returned as zero.
        if (Level.ActiveLevel.ActiveAircraft.FuelLeft > 0)
        {

            foreach (Engine e in engines)
            {
                float powerFactor = e.getResultPower();
                result.powerBalance += e.balanceFactor * powerFactor;
                result.powerFactor += powerFactor;
            }
            // Only powerFactor is averaged, while powerBalance stays a sum; e.g. engines at 0.8
            // and 0.4 give powerFactor 0.6.
            result.powerFactor /= engines.Length;
        }
        return result;
    }

    public float getAveragePowerRequested()
    {
        float res = 0;
        foreach (Engine e in engines)
        {
            res += e.requestPower;
        }
        res /= engines.Length;
        return res;
    }

    public void setAveragePowerRequested(float requestPower)
    {
        foreach (Engine e in engines)
        {
            // Every engine receives the same request, so a later read of the average returns this
            // value.
            e.requestPower = requestPower;
        }
    }

    public Engine this[int key]
    {
        get
        {
            return engines[key];
        }
    }
}
