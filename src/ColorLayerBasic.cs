/*
 * A color layer backed by a map from color ID to provider, filled from NBT text assets; any ID it
 * lacks goes to the fallback layer. Loading gets each entry's ID from ColorIDRegistry by name, so
 * IDs depend on the order in which names are first seen across all layers. A later entry with the
 * same name replaces the earlier provider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorLayerBasic : ColorLayer {
	// Prop
	protected Dictionary<int, IColorProvider> map = new Dictionary<int, IColorProvider>();
	// Constructor
	public ColorLayerBasic( ColorLayer fallback = null ) : base(fallback) { }

	public ColorLayerBasic( String path, ColorLayer fallback = null ) : base(fallback) {
		Load(path);
	}

	// Method
	public override void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		if( map.TryGetValue(ColorID, out IColorProvider provider) ) {
			provider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		} else {
			base.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		}
	}

	public void AddColor( int ColorID, IColorProvider provider ) {
		map[ColorID] = provider;
	}

	public IColorProvider GetColorProvider( int ColorID ) {
		return (map.TryGetValue(ColorID, out IColorProvider substance)) ? substance : null;
	}

	public void Load( TextAsset colorAsset ) {
		NBTCompound nbt = NBTHelper.Read(new DataInput(colorAsset.bytes));
		// Only assets whose root is named "colordata" are read; other assets are skipped without a
		// message, and so are entries that are not compounds.
		if( nbt.Rootname.Equals("colordata") ) {
			foreach(var item in nbt) {
				string name = item.Key;
				if( item.Value is NBTCompound data ) {
					// ColorProviders.Init or SetupFactory must have run first, because Factory is
					// null until one of them sets it.
					IColorProvider colorProvider = ColorProviders.Factory.Build(data.String("type"), name, data["data"]);
					int colorID = ColorIDRegistry.GetColorID(name);
					AddColor(colorID, colorProvider);
				}
			}
		}
	}

	public void Load( String path ) {
		Load(Resources.Load<TextAsset>(path));
	}

	public void LoadAll( String path ) {
		// Resources.LoadAll returns every text asset under the path, so each asset's colors are
		// added in turn and later duplicates win.
		foreach( TextAsset textAsset in Resources.LoadAll<TextAsset>(path) ) {  // Every file in the folder is one color group.
			Load(textAsset);
		}
	}
}
