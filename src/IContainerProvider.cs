/// <summary>
/// Provides a SlotContainer, optionally for a named category.
/// </summary>
public interface IContainerProvider
{
    SlotContainer ProvideContainer(string category = "");
}
