/// <summary>
/// A serializable class with no members, so it holds no data.
/// </summary>
[System.Serializable]
public class DiseasesSpawnTask
{
}
