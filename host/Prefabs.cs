using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BitBenderGames;
using EnhancedUI.EnhancedScroller;
using Microsoft.Data.Sqlite;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

// The prefabs of the game, described once: the objects the code instantiates and then reads a
// component from, with the components and children they carry. Scene fields point at the ones
// made here; Resources prefabs (maker, animal, pet, pet-house and visitor visuals, one per store
// item of the shipped databases) are registered under the paths the code loads them from.
public static class Prefabs
{
    // A prefab: an object outside the scene, never woken, that Instantiate clones.
    public static GameObject Make(string name, params Type[] components)
    {
        return EngineHost.NewPrefab(name, components);
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = EngineHost.NewPrefab(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Every farm object (SCUIObject) draws with a SpriteRenderer in a SortingGroup.
    private static GameObject FarmObject(string name, params Type[] components)
    {
        List<Type> all = new List<Type>(components);
        all.Add(typeof(SpriteRenderer));
        all.Add(typeof(SortingGroup));
        return Make(name, all.ToArray());
    }

    // As the editor wires a prefab: each empty serialized reference of its components points at
    // a part of the prefab, a child named after the field carrying what the field takes (a
    // game component only when the prefab has one; a prefab never points into a scene). An
    // engine part (label, image...) that one field points at is not handed to another field.
    public static GameObject Wire(GameObject prefab)
    {
        List<Component> components = new List<Component>(prefab.GetComponentsInChildren<Component>(true));
        HashSet<object> claimed = new HashSet<object>();
        foreach (Component c in components)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object value = f.GetValue(c);
                    if (value is Component && value.GetType().Assembly == typeof(MonoBehaviour).Assembly)
                    {
                        claimed.Add(value);
                    }
                }
            }
        }
        foreach (Component c in components)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (f.GetValue(c) != null)
                    {
                        continue;
                    }
                    object part = PartFor(prefab, c.gameObject, f, claimed);
                    if (part != null)
                    {
                        f.SetValue(c, part);
                        if (part.GetType().Assembly == typeof(MonoBehaviour).Assembly)
                        {
                            claimed.Add(part);
                        }
                    }
                }
            }
        }
        return prefab;
    }

    private static object PartFor(GameObject prefab, GameObject owner, FieldInfo f, HashSet<object> claimed)
    {
        Type ft = f.FieldType;
        if (ft == typeof(string))
        {
            return "";
        }
        if (ft.IsArray)
        {
            return Array.CreateInstance(ft.GetElementType(), 0);
        }
        if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(ft);
        }
        if (ft == typeof(GameObject))
        {
            return Child(owner, f.Name);
        }
        if (ft == typeof(Transform))
        {
            return Child(owner, f.Name).transform;
        }
        if (ft == typeof(RectTransform))
        {
            return Child(owner, f.Name, typeof(RectTransform)).transform;
        }
        if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)
        {
            return null;
        }
        foreach (Component inPrefab in prefab.GetComponentsInChildren<Component>(true))
        {
            if (ft.IsInstanceOfType(inPrefab) && !claimed.Contains(inPrefab))
            {
                return inPrefab;
            }
        }
        if (ft.Assembly == typeof(MonoBehaviour).Assembly && ft != typeof(Camera))
        {
            return Child(owner, f.Name, ft).GetComponent(ft);
        }
        return null;
    }

    // ---- the farm objects (SCMainController's prefab fields) ----

    public static GameObject PllowPatch()
    {
        // The crop stage is shown through the Animator's "stage" parameter.
        return FarmObject("PllowPatch", typeof(SCUIPllowPatch), typeof(Animator));
    }

    public static GameObject Animal()
    {
        GameObject animal = FarmObject("Animal", typeof(SCUIAnimal));
        AnimationNode(animal);
        return animal;
    }

    // The Spine-animated node under an animal: its animation state and its mesh.
    private static GameObject AnimationNode(GameObject parent)
    {
        return Child(parent, "Animation", typeof(SCAnimalAnimationUI), typeof(Animator), typeof(MeshRenderer), typeof(SkeletonAnimation));
    }

    public static GameObject Pet(GameObject sleepEffect)
    {
        GameObject pet = FarmObject("Pet", typeof(SCUIPet));
        Set(pet.GetComponent<SCUIPet>(), "SleepEffect", sleepEffect);
        return pet;
    }

    // The visual of one kind of pet: the animation node, its front (child 0) and back (child 1)
    // views.
    public static GameObject PetVisual(string name)
    {
        GameObject visual = Make(name, typeof(SCAnimalAnimationUI), typeof(Animator), typeof(MeshRenderer));
        Child(visual, "Front", typeof(MeshRenderer), typeof(SkeletonAnimation));
        Child(visual, "Back", typeof(MeshRenderer), typeof(SkeletonAnimation));
        return visual;
    }

    public static GameObject Storage(string name)
    {
        return FarmObject(name, typeof(SCUIStorage));
    }

    public static GameObject Decoration()
    {
        return FarmObject("Decoration", typeof(SCUIDecoration));
    }

    public static GameObject OrdersBoard()
    {
        GameObject board = FarmObject("OrdersBoard", typeof(SCOrdersBoard), typeof(SCUIFeaturedItem));
        SCOrdersBoard orders = board.GetComponent<SCOrdersBoard>();
        // One page for each order on the board.
        SpriteRenderer[] pages = new SpriteRenderer[9];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = Child(board, "Page" + (i + 1), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        }
        Set(orders, "orderPages", pages);
        return FeaturedItem(board);
    }

    public static GameObject Home()
    {
        return FeaturedItem(FarmObject("Home", typeof(SCUIFeaturedItem)));
    }

    private static GameObject FeaturedItem(GameObject item)
    {
        SCUIFeaturedItem featured = item.GetComponent<SCUIFeaturedItem>();
        Set(featured, "notificationSprite", Child(item, "Notification", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        Set(featured, "sunBurst", Child(item, "SunBurst", typeof(SpriteRenderer)));
        return item;
    }

    public static GameObject PetHouse()
    {
        return FarmObject("PetHouse", typeof(SCUIPetHouse));
    }

    public static GameObject Habitant()
    {
        GameObject habitant = FarmObject("Habitant", typeof(SCUIHabitant));
        Set(habitant.GetComponent<SCUIHabitant>(), "frontBoundarySp_", Child(habitant, "FrontBoundary", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        return habitant;
    }

    public static GameObject Maker()
    {
        GameObject maker = FarmObject("Maker", typeof(SCUIMaker));
        Set(maker.GetComponent<SCUIMaker>(), "outputBackgroud", Child(maker, "OutputBackground", typeof(SpriteRenderer)));
        return maker;
    }

    public static GameObject Tree()
    {
        return FarmObject("FruitTree", typeof(SCUITree));
    }

    public static GameObject Obstacle(string name)
    {
        // The obstacle's Animator plays its removal; its idle and being-cut looks are children.
        GameObject obstacle = FarmObject(name, typeof(SCUIObstacle), typeof(SCObstacleUI), typeof(Animator));
        SCObstacleUI ui = obstacle.GetComponent<SCObstacleUI>();
        GameObject cutting = Child(obstacle, "CuttingState", typeof(SpriteRenderer));
        cutting.SetActive(false);
        Set(ui, "IdleState", Child(obstacle, "IdleState", typeof(SpriteRenderer)));
        Set(ui, "CuttingState", cutting);
        return obstacle;
    }

    public static GameObject Expansion()
    {
        return FarmObject("Expansion", typeof(SCUIExpansion));
    }

    public static GameObject ExpansionBorder()
    {
        return FarmObject("ExpansionBorder", typeof(SCUIExpansionBorder));
    }

    public static GameObject OrderTruck()
    {
        GameObject truck = Make("OrderTruck", typeof(SCOrderTruck), typeof(Animator), typeof(SpriteRenderer));
        SCOrderTruck t = truck.GetComponent<SCOrderTruck>();
        GameObject main = Child(truck, "MainNode", typeof(SpriteRenderer));
        Set(t, "mainNode_", main);
        // The truck's picture, two tiles wide, standing on the truck's grid point: a tap on it
        // reaches the truck.
        SpriteRenderer content = Child(main, "Content", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        content.sprite = Sprite.Create(new Texture2D(256, 192), new Rect(0f, 0f, 256f, 192f), new Vector2(0.5f, 0f), 1f);
        Set(t, "contentNode_", content);
        GameObject[] boxes = new GameObject[9];
        GameObject[] sacks = new GameObject[9];
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i] = Child(main, "Box" + (i + 1), typeof(SpriteRenderer));
            sacks[i] = Child(main, "CoinsSack" + (i + 1), typeof(SpriteRenderer));
        }
        Set(t, "boxes_", boxes);
        Set(t, "coinsSacks", sacks);
        return truck;
    }

    public static GameObject Drop()
    {
        GameObject drop = Make("UIDrop", typeof(SCUIDrop));
        SCUIDrop d = drop.GetComponent<SCUIDrop>();
        Set(d, "image", Child(drop, "Image", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        Set(d, "countLabel", Child(drop, "Count", typeof(Text)).GetComponent<Text>());
        return drop;
    }

    public static GameObject Effect(string name)
    {
        return Make(name, typeof(SpriteRenderer));
    }

    // A butterfly of the farm's ambience: it drifts about on its own.
    public static GameObject Butterfly(string name)
    {
        return Make(name, typeof(SpriteRenderer), typeof(SCButterflyMotion));
    }

    // ---- UI prefabs ----

    // An icon flying to the HUD.
    public static GameObject BezierObject()
    {
        return Wire(Make("BezierObject", typeof(RectTransform), typeof(BezierEffectAnimation)));
    }

    // A cell of a scrolling list: the cell component with its labels and images as children.
    public static T Cell<T>(string name) where T : EnhancedScrollerCellView
    {
        GameObject cell = Make(name, typeof(RectTransform), typeof(T));
        return Wire(cell).GetComponent<T>();
    }

    // A shop cell: pressing its item image selects the cell, dragging it out buys the item.
    public static SCShopCell ShopCell()
    {
        GameObject cell = Make("SCShopCell", typeof(RectTransform), typeof(SCShopCell));
        SCShopCell shopCell = cell.GetComponent<SCShopCell>();
        GameObject item = Child(cell, "itemImage", typeof(RectTransform), typeof(Image), typeof(ShopCellItemSelect), typeof(ShopCellItemDrag));
        Set(shopCell, "itemImage", item.GetComponent<Image>());
        Set(item.GetComponent<ShopCellItemSelect>(), "shopcell", shopCell);
        Set(item.GetComponent<ShopCellItemDrag>(), "shopcell", shopCell);
        Wire(cell);
        return shopCell;
    }

    // ---- Resources prefabs ----

    // Visuals loaded from a store item's resource folder ("<store>/<category>/<item>/2/" + name),
    // one for each item of the shipped databases.
    public static void RegisterResources()
    {
        // What the match-three asset bundle holds: the mini-game, which Match3Game stands in for.
        EngineHost.RegisterResource("Match3", Make("Match3", typeof(Match3Game)));
        int store1 = 1;
        int store2 = 2;
        foreach (int id in ItemIds(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypeMakers + "prods"))
        {
            Register(store1, (int)kGSCVGProductType.kGSCVGProductTypeMakers, id, "1", MakerVisual());
        }
        foreach (int id in ItemIds(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypeAnimal + "prods"))
        {
            Register(store1, (int)kGSCVGProductType.kGSCVGProductTypeAnimal, id, "1", AnimalVisual());
        }
        foreach (int id in ItemIds(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypePetAnimal + "prods"))
        {
            Register(store1, (int)kGSCVGProductType.kGSCVGProductTypePetAnimal, id, "1", Make("PetResource"));
        }
        foreach (int id in ItemIds(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypePetHouse + "prods"))
        {
            Register(store1, (int)kGSCVGProductType.kGSCVGProductTypePetHouse, id, "1", PetHouseVisual());
        }
        foreach (int id in ItemIds(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypeTrees + "prods"))
        {
            Register(store1, (int)kGSCVGProductType.kGSCVGProductTypeTrees, id, "tree", TreeVisual());
        }
        foreach (int id in ItemIds(store2, "store2cat" + (int)kSCVGConfigurationType.kSCVGConfigurationTypeNpcVisitor + "items"))
        {
            Register(store2, (int)kSCVGConfigurationType.kSCVGConfigurationTypeNpcVisitor, id, "1", VisitorVisual());
        }
        RegisterStationPictures();
        foreach (int id in ItemIds(3, "store3cat" + (int)kGOperationsCategoryType.kGOperationsCategoryCrops + "prods"))
        {
            EngineHost.RegisterResource("Controller/" + id, CropController());
        }
        foreach (KeyValuePair<int, int[]> obstacle in Footprints(store1, "store1cat" + (int)kGSCVGProductType.kGSCVGProductTypeObstacle + "prods"))
        {
            EngineHost.RegisterResource(store1 + "/" + (int)kGSCVGProductType.kGSCVGProductTypeObstacle + "/" + obstacle.Key + "/1", FootprintArt(obstacle.Value[0], obstacle.Value[1]));
        }
    }

    // An obstacle's picture ("<store>/<category>/<item>/1", the image its model names): it
    // covers the tiles of its footprint (a tile is 128 by 64, as GridManager lays them),
    // standing on its front corner (the object's position), one unit to a pixel.
    private static Sprite FootprintArt(int width, int height)
    {
        Texture2D texture = new Texture2D((width + height) * 64, (width + height) * 32);
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0f), 1f);
    }

    // A crop's animator controller ("Controller/<crop id>"): its "stage" runs through the growing
    // looks; stage 4 is the harvest clip, whose event empties the patch (stage 0) when it ends.
    private static RuntimeAnimatorController CropController()
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        AnimatorState harvest = new AnimatorState();
        harvest.parameter = "stage";
        harvest.value = 4;
        harvest.clip = Clip("harvest", 0.5f, "OnApplicationEnd", null);
        controller.states.Add(harvest);
        return controller;
    }

    // A clip of that length whose animation event at its end calls function (with the string
    // parameter, or the int 0).
    private static AnimationClip Clip(string name, float length, string function, string parameter)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        AnimationEvent end = new AnimationEvent();
        end.functionName = function;
        end.stringParameter = parameter;
        end.time = length;
        clip.AddEvent(end);
        return clip;
    }

    // The train station's pictures, one for each state of its repair, three tiles wide: a tap
    // on the station hits the picture it shows.
    private static void RegisterStationPictures()
    {
        foreach (string picture in new string[] { "station", "station_repairing", "station_complete", "station_repaired" })
        {
            EngineHost.RegisterResource("TrainStation/" + picture, Sprite.Create(new Texture2D(384, 256), new Rect(0f, 0f, 384f, 256f), new Vector2(0.5f, 0.5f), 1f));
        }
    }

    private static void Register(int store, int category, int id, string name, GameObject prefab)
    {
        prefab.name = name;
        EngineHost.RegisterResource(store + "/" + category + "/" + id + "/2/" + name, prefab);
    }

    // The footprints (width, height in tiles) of the items of a table of a shipped store
    // database.
    private static Dictionary<int, int[]> Footprints(int store, string table)
    {
        Dictionary<int, int[]> footprints = new Dictionary<int, int[]>();
        ReadRows(store, "select _id, width, height from " + table, reader => footprints[reader.GetInt32(0)] = new int[] { reader.GetInt32(1), reader.GetInt32(2) });
        return footprints;
    }

    // The ids of a table of a shipped store database.
    private static List<int> ItemIds(int store, string table)
    {
        List<int> ids = new List<int>();
        ReadRows(store, "select _id from " + table, reader => ids.Add(reader.GetInt32(0)));
        return ids;
    }

    // Hands each row of a query on a shipped store database to row; nothing when it isn't there.
    private static void ReadRows(int store, string query, Action<SqliteDataReader> row)
    {
        string file = Path.Combine(EngineHost.StreamingAssetsPath, store + ".sqlite");
        if (!File.Exists(file))
        {
            return;
        }
        SqliteConnectionStringBuilder cs = new SqliteConnectionStringBuilder();
        cs.DataSource = file;
        cs.Mode = SqliteOpenMode.ReadOnly;
        using (SqliteConnection connection = new SqliteConnection(cs.ToString()))
        {
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = query;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        row(reader);
                    }
                }
            }
        }
    }

    // A maker's look in each state of its construction and work.
    private static GameObject MakerVisual()
    {
        GameObject maker = Make("MakerVisual", typeof(SCMakerCCB));
        SCMakerCCB ccb = maker.GetComponent<SCMakerCCB>();
        Set(ccb, "animator", Child(maker, "Animator", typeof(Animator), typeof(SpriteRenderer)).GetComponent<Animator>());
        Set(ccb, "underConstruction", Child(maker, "UnderConstruction", typeof(SpriteRenderer)));
        Set(ccb, "constructionComplete", Child(maker, "ConstructionComplete", typeof(SpriteRenderer)));
        Set(ccb, "idle", Child(maker, "Idle", typeof(SpriteRenderer)));
        Set(ccb, "working", Child(maker, "Working", typeof(SpriteRenderer)));
        Set(ccb, "InputPos", Child(maker, "InputPos").transform);
        return maker;
    }

    private static GameObject AnimalVisual()
    {
        GameObject animal = Make("AnimalVisual");
        Child(animal, "Skeleton", typeof(MeshRenderer), typeof(SkeletonAnimation));
        return animal;
    }

    private static GameObject PetHouseVisual()
    {
        GameObject house = Make("PetHouseVisual", typeof(SCPetHouseAnimUI));
        return Wire(house);
    }

    // A fruit tree's look; its clip for chopping a withered tree tells the tree when it is done.
    private static GameObject TreeVisual()
    {
        GameObject tree = Make("TreeVisual", typeof(SCTreeUI), typeof(Animation), typeof(SpriteRenderer));
        tree.GetComponent<Animation>().AddClip(Clip(Constants.REMOVE_WITHERED_TREE_TAG, 1f, "completedAnimationSequenceNamed", Constants.REMOVE_WITHERED_TREE_TAG), Constants.REMOVE_WITHERED_TREE_TAG);
        return tree;
    }

    private static GameObject VisitorVisual()
    {
        GameObject visitor = Make("Visitor", typeof(SCNpcVisitorUI), typeof(SCWalkAnimationUI), typeof(SpriteRenderer), typeof(BoxCollider2D));
        Body(visitor.GetComponent<BoxCollider2D>());
        SCWalkAnimationUI walk = visitor.GetComponent<SCWalkAnimationUI>();
        GameObject front = Child(visitor, "Front", typeof(MeshRenderer), typeof(SkeletonAnimation));
        GameObject back = Child(visitor, "Back", typeof(MeshRenderer), typeof(SkeletonAnimation));
        Set(walk, "animationManagerFrontCharacter", front.GetComponent<SkeletonAnimation>());
        Set(walk, "animationManagerBackCharacter", back.GetComponent<SkeletonAnimation>());
        Set(walk, "frontCharacterMesh", front.GetComponent<MeshRenderer>());
        Set(walk, "backCharacterMesh", back.GetComponent<MeshRenderer>());
        return Wire(visitor);
    }

    // A walking character's collider, that taps reach: its body standing on its feet (the grid
    // point it walks to), within the tile it stands on, so a tap on a neighbouring tile misses it.
    public static void Body(BoxCollider2D collider)
    {
        collider.size = new Vector2(64f, 80f);
        collider.offset = new Vector2(0f, 40f);
    }

    // Sets a serialized field, public or private, as the editor does.
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
