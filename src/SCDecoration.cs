// Decoration class


public class SCDecoration : SCObject
{
    sc_kObjectOrientation orientation_;
    sc_kFenceTexture textureType_;
    string folderPath_;

    /// <summary>
    /// The keyed constructor starts the object facing front-left with the simple fence texture.
    /// </summary>
    public SCDecoration(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
    {
        orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
        textureType_ = sc_kFenceTexture.sc_kFenceTextureSimple;
        SC.Log("SCDecoration Custom Constructor 2");
        folderPath_ = "";
    }


    /// <summary>
    /// Leaves orientation_ at the enum's zero value and starts the texture at the bottom variant,
    /// which differs from the keyed constructor.
    /// </summary>
    public SCDecoration()
    {
        textureType_ = sc_kFenceTexture.sc_kFenceTextureBottom;
        folderPath_ = "";
        SC.Log("SCDecoration Constructor");

    }


    /// <summary>
    /// Returns false without reading its own keys when the base populate fails.
    /// </summary>
    public override bool populate(ELMap aMap)
    {
        if (!base.populate(aMap))
            return false;

        // The value falls back to front-left only when it equals None, so a missing key (read as
        // -1) is replaced only if None is -1. fence_type below works the same way with SimpleNone.
        orientation_ = (sc_kObjectOrientation)aMap.getIntValueForKey("orientation", -1);
        if (orientation_ == sc_kObjectOrientation.sc_kObjectOrientationNone)
            orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;

        textureType_ = (sc_kFenceTexture)aMap.getIntValueForKey("fence_type", -1);
        if (textureType_ == sc_kFenceTexture.sc_kFenceTextureSimpleNone)
            textureType_ = sc_kFenceTexture.sc_kFenceTextureSimple;


        return true;
    }

    public override sc_kObjectOrientation getOrientation()
    {
        return orientation_;
    }
    public override void setOrientation(sc_kObjectOrientation orient)
    {
        orientation_ = orient;
    }


    /// <summary>
    /// Ignores pOrientation. The folder path is looked up from the product once, cached in
    /// folderPath_ with empty meaning not yet looked up, and "1" is appended on each call.
    /// </summary>
    public override string getImagesPath(sc_kObjectOrientation pOrientation)
    {
        SCVGProduct lPProduct = (SCVGProduct)getVGObject();
        if (folderPath_.Equals(""))
            folderPath_ = SCUtil.getResourceFolderPath(lPProduct, kGResourceType.kGResourceTypeZip);

        return folderPath_ + "1";
    }

    /// <summary>
    /// The cast throws InvalidCastException if the VG object is some other product type.
    /// </summary>
    public SCVGDecorationProduct getMetaModel()
    {
        return (SCVGDecorationProduct)getVGObject();
    }

    /// <summary>
    /// Adds the same two keys that populate reads, so a map written here reads back into the same
    /// orientation and texture.
    /// </summary>
    public ELMap getMapR()
    {
        ELMap retVal = base.getMapR();
        retVal.setKeyValue("orientation", new ELInt((int)orientation_));
        retVal.setKeyValue("fence_type", new ELInt((int)textureType_));
        return retVal;
    }

    /// <summary>
    /// Appends orientation and the closing brace to the base text, which must therefore end with
    /// its object still open. fence_type is not part of the JSON.
    /// </summary>
    public string getAsJSON()
    {
        return base.getAsJSON() + ",\"orientation\":" + (int)orientation_ + "}";
    }

    public sc_kFenceTexture getFenceTextureType()
    {
        return textureType_;
    }

    public void setFenceTextureType(sc_kFenceTexture textureType)
    {
        textureType_ = textureType;
    }
}
