/*
 * Gates a repeatable action by a schedule string of minutes:count stages separated by semicolons,
 * such as "5:3;60:-1", where -1 means unlimited. The constructor validates and parses the string,
 * restores the total count and last-run timestamp from PlayerPrefs under keys built from the tag,
 * and walks the stages to find the current one. CanRepeat checks that stage's quota and cooldown,
 * while IncreaseRepetition records a run, advances the stage once its quota is used, and persists
 * both values.
 */
using Fabric.Crashlytics;

/// <summary>
/// One schedule stage: the minimum wait between runs and how many runs that stage allows.
/// </summary>
class Repetition
{
    public readonly float timeIntervalInMinutes;
    public readonly int repetitions;

    public Repetition(float timeIntervalInMinutes, int repetitions)
    {
        this.timeIntervalInMinutes = timeIntervalInMinutes;
        this.repetitions = repetitions;
    }
}

public class Repetitions
{
    public const int INFINITE_REPETITIONS = -1;

    Repetition[] repetitions;
    bool initialized;
    int repetitionCount;
    System.DateTime lastRepetitionDate;

    private Repetition currentRepetition;
    /// <summary>
    /// Counts runs within the current stage only; repetitionCount is the lifetime total that gets
    /// persisted.
    /// </summary>
    int currentRepetitionIndex, currentRepetitionCount = 0;
    string tag = string.Empty;

    public Repetitions(string tag, string data)
    {
        this.tag = tag;
        if (ValidateData(tag, data))
        {
            ParseData(data);
            if (repetitions != null && repetitions.Length > 0)
            {
                initialized = true;
                repetitionCount = UnityEngine.PlayerPrefs.GetInt(tag + "_repetition_count", 0);
                // With no stored date, the default is the app start time (now minus Time.time),
                // and it is saved so later launches count from it.
                lastRepetitionDate = System.DateTime.Now.AddSeconds(-UnityEngine.Time.time);
                if (!UnityEngine.PlayerPrefs.HasKey(tag + "_last_repetition_date")) UnityEngine.PlayerPrefs.SetString(tag + "_last_repetition_date", lastRepetitionDate.Ticks.ToString());
                else lastRepetitionDate = new System.DateTime(long.Parse(UnityEngine.PlayerPrefs.GetString(tag + "_last_repetition_date", lastRepetitionDate.Ticks.ToString())));

                currentRepetition = repetitions[0];
                currentRepetitionIndex = 0;
                currentRepetitionCount = repetitionCount;
                int i = 0;
                // Subtracts each finite, exhausted stage's quota from the stored total. With
                // "5:3;60:-1" and a stored count of 4, stage 0 takes 3 and leaves 1 in the
                // unlimited stage 1. The last stage is never passed, so "5:3" with a count of 3
                // stays on it and CanRepeat returns false.
                while (i + 1 < repetitions.Length && (currentRepetitionCount >= currentRepetition.repetitions && currentRepetition.repetitions != INFINITE_REPETITIONS))
                {
                    currentRepetitionCount -= currentRepetition.repetitions;
                    i++;
                    if (i < repetitions.Length)
                    {
                        currentRepetitionIndex = i;
                        currentRepetition = repetitions[i];
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("Repetitions {0} not initialized!", tag);
                Crashlytics.RecordCustomException("Repetitions not initialized!", tag, string.Empty);
            }
        }
        else
        {
            UnityEngine.Debug.LogErrorFormat("Repetitions not validated {0} not initialized!", tag);
            Crashlytics.RecordCustomException("Repetitions not initialized!", tag, string.Empty);
        }
    }

    public static bool ValidateData(string tag, string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            // Empty entries are dropped, so ";;" passes here with nothing to check; the
            // constructor's length test then leaves the object uninitialized.
            string[] tmpRepetitions = data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (tmpRepetitions == null || tmpRepetitions.Length == 0)
            {
                UnityEngine.Debug.LogError("Error: validating empty repetition");
                Crashlytics.RecordCustomException("Error: validating empty repetition", string.Empty, string.Empty);
            }
            for (int i = 0; i < tmpRepetitions.Length; i++)
            {
                string[] repetition = tmpRepetitions[i].Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                float time = 0f;
                int times = 0;
                // Each entry needs at least two ':' parts, a float then an int; any extra parts
                // are ignored.
                if (repetition.Length < 2 || !float.TryParse(repetition[0], out time) || !int.TryParse(repetition[1], out times))
                {
                    UnityEngine.Debug.LogErrorFormat("Error validating repetition {0}", tmpRepetitions[i]);
                    Crashlytics.RecordCustomException(string.Format("Error validating repetition {0}", tmpRepetitions[i]), tag, string.Empty);
                    return false;
                }
            }
            return true;
        }
        else
        {
            UnityEngine.Debug.LogError("Error: validating empty repetition");
            Crashlytics.RecordCustomException("Error: validating empty repetition", tag, string.Empty);
            return false;
        }
    }

    void ParseData(string data)
    {
        // Called from the constructor only after ValidateData accepts the same string, so each
        // entry has both parts.
        if (!string.IsNullOrEmpty(data))
        {
            string[] tmpRepetitions = data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            repetitions = new Repetition[tmpRepetitions.Length];
            for (int i = 0; i < tmpRepetitions.Length; i++)
            {
                string[] repetition = tmpRepetitions[i].Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                float time = 0f;
                int times = 0;
                if (float.TryParse(repetition[0], out time) && int.TryParse(repetition[1], out times))
                {
                    repetitions[i] = new Repetition(time, times);
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("Error parsing repetition {0} of tag {1}", tmpRepetitions[i], tag);
                    Crashlytics.RecordCustomException("Error parsing repetition {0} of tag {1}", tmpRepetitions[i], tag);
                    return;
                }
            }
        }
    }

    public bool CanRepeat()
    {
        if (!initialized) return false;

        // Allowed when the stage has runs left or is unlimited and its interval has passed since
        // the last run; e.g. a last run at T in a 5 minute stage is allowed after T plus 5
        // minutes.
        return (currentRepetition.repetitions == INFINITE_REPETITIONS || (currentRepetitionCount < currentRepetition.repetitions)) &&
            System.DateTime.Now > (lastRepetitionDate.AddMinutes(currentRepetition.timeIntervalInMinutes));
    }

    public void IncreaseRepetition()
    {
        repetitionCount++;
        lastRepetitionDate = System.DateTime.Now;
        currentRepetitionCount++;
        // Moves to the next stage only when this one is finite, exhausted and not the last; an
        // exhausted last stage keeps CanRepeat false.
        if (currentRepetition.repetitions != INFINITE_REPETITIONS && currentRepetitionCount >= currentRepetition.repetitions &&
            currentRepetitionIndex + 1 < repetitions.Length)
        {
            currentRepetitionIndex++;
            currentRepetition = repetitions[currentRepetitionIndex];
            currentRepetitionCount = 0;
        }
        // Persisting the total rather than the stage count lets the constructor rebuild the stage
        // position on the next launch.
        UnityEngine.PlayerPrefs.SetInt(tag + "_repetition_count", repetitionCount);
        UnityEngine.PlayerPrefs.SetString(tag + "_last_repetition_date", lastRepetitionDate.Ticks.ToString());
    }
}
