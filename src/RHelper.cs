/*
 * Maps a star rating to a sprite name in half-star steps, with 4.75 and above shown as five stars.
 */
using UnityEngine;
using UnityEngine.Networking;  
using System.Security.Cryptography;

using UnityEngine.SceneManagement;

public class RHelper
{

    public static string GetStarsSpriteName(float Stars)
    {
        // Values below 1, negatives included, give stars_00; NaN fails every comparison and
        // reaches the final stars_00. Example: 4.6 gives stars_45, 4.8 gives stars_50.
        if (Stars < 1) { return "stars_00"; }
        if (Stars >= 1f && Stars < 1.5f) { return "stars_10"; }
        if (Stars >= 1.5f && Stars < 2f) { return "stars_15"; }
        if (Stars >= 2f && Stars < 2.5f) { return "stars_20"; }
        if (Stars >= 2.5f && Stars < 3f) { return "stars_25"; }
        if (Stars >= 3f && Stars < 3.5f) { return "stars_30"; }
        if (Stars >= 3.5f && Stars < 4f) { return "stars_35"; }
        if (Stars >= 4f && Stars < 4.5f) { return "stars_40"; }
        if (Stars >= 4.5f && Stars < 4.75f) { return "stars_45"; }
        if (Stars >= 4.75f) { return "stars_50"; }
        return "stars_00";
    }
}
