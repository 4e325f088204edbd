/*
 * A grid object for an expansion area. It adds nothing to the base population, uses a fixed
 * transparent image path, and closes the base JSON with a brace. Both its object type and its meta
 * model come from the catalog entry for its store key.
 */
using System.Runtime.CompilerServices;
public class SCExpansion : SCObject
  {
    
		public SCExpansion() : base()
		{
		}

		public SCExpansion(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
		{
		}

		public override bool populate(ELMap aMap)
		{
			return base.populate(aMap);
		}

 

        public override string getImagesPath(sc_kObjectOrientation pOrientation)
        {
          return "Common/coinsGemsTransparentLayer";
        }

		public SCVGExpansionItem getMetaModel()
		{
			return (SCVGExpansionItem) this.getVGObject();
		}

		public override string getAsJSON()
		{
			return (base.getAsJSON() + "}");
		}

		public override sc_kObjectType getObjectType()
		{
			// The cast fails if the catalog entry for the store key is not a grid item.
			return ((SCVGGridItem) VGObject.getObjectForKey(this.getStoreKey())).getType();
		}
}
