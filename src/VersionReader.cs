/*
 * Holds the app version string and reads the build date from a Resources text asset named version.
 */
using System;
using UnityEngine;

public class VersionReader {
    public static object    CurrentVersion         = "1.0.12";
    public static DateTime  CurrentVersionDateTime { get; private set; }

    public static void LoadVersion()
    {
        try {
            var textAsset   = Resources.Load<TextAsset>( "version" );
            string rawtext  = textAsset.text;
            // The text must be a long in DateTime binary form. Any failure is logged, and the date
            // keeps its previous value.
            var buildDate   = DateTime.FromBinary( long.Parse( rawtext ) );
            CurrentVersionDateTime = buildDate;
        }
        catch ( Exception error ) {
            Debug.LogException( error );
        }
    }
}
