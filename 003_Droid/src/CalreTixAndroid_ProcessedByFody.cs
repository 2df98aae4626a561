/// <summary>
/// Holds two internal compile-time string constants, with no other members or behavior.
/// </summary>
internal class CalreTixAndroid_ProcessedByFody
{
    internal const string FodyVersion = "6.6.4.0";
    internal const string Realm = "10.16.0.0";
}
