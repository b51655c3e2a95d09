/*
 * Static app-identity settings: display names and bundle ids for the free and premium builds, the
 * version number and code, and the selected edition, which stays F2P until assigned.
 */
using UnityEngine;

public class VersionControl
{
    public static string F2PName = "Spore Monsters 3D";
    public static string F2PBundleID = "com.elvarex.spore.monsters.io.technology.genesis";

    public static string PremiumName = "Spore Monsters 3D Premium";
    public static string PremiumBundleID = "com.elvarex.spore.monsters.io.premium";

    public static string VersionNumber = "4.00";
    public static int VersionCode = 8;

    public enum eVersion
    {
        F2P,
        Premium
    }

    public static eVersion Version;
}
