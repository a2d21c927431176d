/// <summary>
/// Exposes the IWearable of the object that implements it.
/// </summary>
public interface IWearableProvider
{
    IWearable Wearable { get; }
}
