/// <summary>
/// Supplies the carry model for a given CarryComponent.
/// </summary>
public interface ICarryModelProvider
{
	CarryModel GetCarryModel(CarryComponent carryHandler);
}
