/*
 * Paper-doll layer: asset name, color ramp names, and which doll parts it uses.
 */
using System.Collections.Generic;

public interface IDollLayer
{
	string AssetName { get; }
	List<string> ColorRampNames { get; }
	bool UsesPart(PaperDoll.DollPart dollPart);
}
