
/// <summary>
/// Builds the factory that turns a type name and an NBT payload from color data into a provider.
/// Init runs the setup once, while calling SetupFactory directly builds a fresh factory. An unknown
/// type gives a white static provider, and a missing or wrongly typed payload falls back to white
/// 0x00ffffff, an empty ramp, or grey level 0.
/// </summary>
public static class ColorProviders {
	private static bool initialized;

	public static Factory2<NBTElement, IColorProvider> Factory { get; private set; }

	public static void Init() {
		if( !initialized ) {
			SetupFactory();
			initialized = true;
		}
	}

	public static void SetupFactory() {
		// This default builder handles every type name that is not registered below.
		Factory = new Factory2<NBTElement, IColorProvider>((str) => new ColorProviderStatic());

		Factory.Register(ColorFactoryTypes.STATIC.ToString(),
			(name, nbt) => new ColorProviderStatic((nbt as INumberConvertor)?.Int ?? 0x00ffffff));

		Factory.Register(ColorFactoryTypes.ARRAY.ToString(),
			(name, nbt) => new ColorRampArray((nbt as NBTIntArray)?.Value ?? new int[0]));

		Factory.Register(ColorFactoryTypes.CRUNCH.ToString(),
			(name, nbt) => new ColorRampShifted((nbt as NBTIntArray)?.Value ?? new int[0]));

		Factory.Register(ColorFactoryTypes.GREY.ToString(),
			(name, nbt) => new ColorProviderGrey((nbt as NBTFloat)?.Value ?? (0.0f)));
	}
}
