public enum kELDevicePlatform
{
}

public enum kELRequestMethod
{
}

public enum kGResourceType
{
	kGResourceTypeZip,
	kGResourceTypeThumb
}

/// <summary>
/// Store database ids: each store reads its own row of the "stores" table.
/// </summary>
public enum kGStoreId
{
	kGStoreIdSCVGObject = 1,
	kGStoreIdConfigs = 2,
	kGStoreIdOperations = 3
}

/// <summary>
/// Store id under which SCUser looks up the ticket items (category 11 of the configs store).
/// </summary>
public enum kGChild
{
	kGChildItem = (int)kGStoreId.kGStoreIdConfigs
}

/// <summary>
/// Category ids of store 1, the grid objects; the products of category C are in
/// "store1catCprods" and have keys "1_C_N". Featured items are 3 ("1_3_2" is the order truck),
/// trees 5 ("1_5_1"), makers 6 ("1_6_21" is the dock's maker) and obstacles 8 ("1_8_1" to
/// "1_8_6"); the rest take the free ids in the order SCVGCategory lists them.
/// </summary>
public enum kGSCVGProductType
{
	kGSCVGProductTypeRoadsideShop = 1,
	kGSCVGProductTypeDecoration = 2,
	kGSCVGProductTypeFeaturedItems = 3,
	kGSCVGProductTypeHabitant = 4,
	kGSCVGProductTypeTrees = 5,
	kGSCVGProductTypeMakers = 6,
	kGSCVGProductTypePetHouse = 7,
	kGSCVGProductTypeObstacle = 8,
	kGSCVGProductTypeAnimal = 9,
	kGSCVGProductTypePetAnimal = 10,
	kGSCVGProductTypeStorage = 11,
	kGSCVGProductTypeExpansion = 12
}

/// <summary>
/// Category ids of store 2, the configurations; the items of category C are in
/// "store2catCitems" and have keys "2_C_N". Gem packs are 1 ("2_1_1"), coin packs 2 ("2_2_1"),
/// quests 3, meta JSON 4 ("2_4_1"), order clients 7, NPC visitors 8 ("2_8_2") and tickets 11
/// ("2_11_1"); SCVGConfigurationCategory lists them in rising order.
/// </summary>
public enum kSCVGConfigurationType
{
	kSCVGConfigurationTypeInAppBucks = 1,
	kSCVGConfigurationTypeInAppCoins = 2,
	kSCVGConfigurationTypeQuest = 3,
	kSCVGConfigurationTypeMetaJson = 4,
	kSCVGConfigurationTypeGameConstants = 5,
	kSCVGConfigurationTypeOrderClient = 7,
	kSCVGConfigurationTypeNpcVisitor = 8,
	kSCVGConfigurationTypeGiftCatalog = 9,
	kSCVGConfigurationTypeDailyLogin = 10,
	kSCVGConfigurationTypeTickets = 11
}

/// <summary>
/// Category ids of store 3, the operations; the products of category C are in
/// "store3catCprods" and have keys "3_C_N". Maker outputs kept in the barn are 1 ("3_1_84"),
/// crops 2 ("3_2_1"), tools and other obstacle operations 5 ("3_5_1", "3_5_2"). Animal outputs
/// are 4: the fixed first tutorial order, "3_4_2", comes right after the egg collection.
/// </summary>
public enum kGOperationsCategoryType
{
	kGOperationsCategoryBarn = 1,
	kGOperationsCategoryCrops = 2,
	kGOperationsCategoryTreesOutputs = 3,
	kGOperationsCategoryAnimalsOutputs = 4,
	kGOperationsCategoryObstacle = 5
}

public enum kVGGameLoaderState
{
	kVGGameLoaderState_None,
	kVGGameLoaderState_Connect,
	kVGGameLoaderState_SocialConnect,
	kVGGameLoaderState_GetConfig,
	kVGGameLoaderState_DownloadStores,
	kVGGameLoaderState_ParseStores,
	kVGGameLoaderState_PortGame,
	kVGGameLoaderState_Completed
}

/// <summary>
/// Language, stored in PlayerPrefs "currentLangCode" and used as the key of the config's
/// "supported_languages". English is 0, the code used when none is given.
/// </summary>
public enum kVGLangugaeCode
{
	kVGLangugaeCode_en = 0,
	kVGLangugaeCode_zh_simplified = 1,
	kVGLangugaeCode_fr = 2,
	kVGLangugaeCode_it = 3,
	kVGLangugaeCode_de = 4,
	kVGLangugaeCode_es = 5,
	kVGLangugaeCode_ru = 6,
	kVGLangugaeCode_ko = 7,
	kVGLangugaeCode_hu = 8,
	kVGLangugaeCode_pt = 9,
	kVGLangugaeCode_ar = 10,
	kVGLangugaeCode_th = 11,
	kVGLangugaeCode_jp = 12,
	kVGLangugaeCode_zh_traditional = 13,
	kVGLangugaeCode_zh_hant = 14,
	kVGLangugaeCode_id = 15,
	kVGLangugaeCode_tr = 16
}

public enum kVGResourceExtension
{
}

/// <summary>
/// Resource id; resource 2 is checked in the folder "/2/".
/// </summary>
public enum kVGResourceId
{
	kVGResourceId2 = 2
}

public enum sc_kPostDataStatus
{
	sc_kPostDataStatusNone,
	sc_kPostDataStatusInProgress,
	sc_kPostDataStatusCantPost,
	sc_kPostDataStatusDataNotAvailable
}
