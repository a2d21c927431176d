/*
 * Forwards requests to a target provider that can be replaced, so callers can be rewired after
 * they are built.
 */
using UnityEngine;

public class ColorProviderLinked : IColorProvider {
	/// <summary>
	/// The constructor's Link call overwrites this default even when given null, so a provider
	/// built without an argument has a null target until Link is called again.
	/// </summary>
	private IColorProvider targetColorProvider = new ColorProviderStatic();
	public ColorProviderLinked( IColorProvider colorProvider = null ) {
		Link(colorProvider);
	}

	public void Link( IColorProvider colorProvider ) {
		targetColorProvider = colorProvider;
	}

	public void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		targetColorProvider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}

}
