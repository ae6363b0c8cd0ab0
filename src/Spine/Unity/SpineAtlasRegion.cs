/*
 * Marks a serialized string field, giving the name of the atlas asset field it reads from.
 */
using UnityEngine;

namespace Spine.Unity {
	public class SpineAtlasRegion : PropertyAttribute{

		public string atlasAssetField;
		/// <summary>
		/// The default empty string leaves atlasAssetField unset.
		/// </summary>
		public SpineAtlasRegion(string atlasAssetField = "")
		{
			this.atlasAssetField = atlasAssetField;
		}
	
	}

}
