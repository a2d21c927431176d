/// <summary>
/// Exposes the Zone of the object that implements it.
/// </summary>
public interface IZoneProvider
{
	Zone Zone { get; }
}
