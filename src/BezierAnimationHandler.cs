/*
 * Spawns a flying icon at a world position and sends it toward a fixed screen destination chosen
 * by effect type. InstantiateBezierObject converts the start into canvas space with
 * ConvertPosition and picks the matching triple of inspector transforms. It then instantiates the
 * prefab under this object and passes the start, two control points, the end, a loaded sprite and
 * a count to BezierEffectAnimation.CreateBezierObject, which runs the animation and ends it. Other
 * code reaches the handler through the static instance.
 */
using UnityEngine;

public class BezierAnimationHandler : MonoBehaviour {
    public static BezierAnimationHandler instance;
    [SerializeField] GameObject BezierObjectPrefab;
    [SerializeField] Camera MainCameraPos;
    [SerializeField] RectTransform CanvasRect;

    [Header("Barn Curve Points")]
    [SerializeField] Transform Barn_point1;
    [SerializeField] Transform Barn_point2;
    [SerializeField] Transform Barn_endpoint_;

    [Header("Silo Curve Points")]
    [SerializeField] Transform Silo_point1;
    [SerializeField] Transform Silo_point2;
    [SerializeField] Transform Silo_endpoint_;

    [Header("Coins Curve Points")]
    [SerializeField] Transform Coins_point1;
    [SerializeField] Transform Coins_point2;
    [SerializeField] Transform Coins_endpoint_;
    [Header("XpStar Curve Points")]

    [SerializeField] Transform xpStar_point1;
    [SerializeField] Transform xpStar_point2;
    [SerializeField] Transform xpStar_endpoint_;
    [Header("Bucks Curve Points")]

    [SerializeField] Transform bucks_point1;
    [SerializeField] Transform bucks_point2;
    [SerializeField] Transform bucks_endpoint_;

    [Header("Train Curve Points")]
    [SerializeField] Transform train_point1;
    [SerializeField] Transform train_point2;
    [SerializeField] Transform train_endpoint_;

    [Header("Train Points")]
    [SerializeField] Transform trainPoints_point1;
    [SerializeField] Transform trainPoints_point2;
    [SerializeField] Transform trainPoints_endpoint_;

    private void Awake()
    {
        // Only the first handler to run Awake becomes the shared instance; later ones keep running
        // but are not reachable through it.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void InstantiateBezierObject(kBezierEffectType bezierType, Vector3 startPos, string ImagePath,int txt =1)
    {
        Vector3 newPos = ConvertPosition(startPos);

        // These stay null for an effect type without a case below; the object is still spawned,
        // and each missing point is passed as the zero vector.
        Transform end_point1 = null;
        Transform end_point2 = null;
        Transform end_endpoint = null;

        switch (bezierType)
        {
            case kBezierEffectType.kBezierEffectTypeCoin:
                end_point1 = Coins_point1;
                end_point2 = Coins_point2;
                end_endpoint = Coins_endpoint_;
                break;
            case kBezierEffectType.kBezierEffectTypeBuck:
                 end_point1 = bucks_point1;
                 end_point2 = bucks_point2;
                 end_endpoint = bucks_endpoint_;
                break;
            case kBezierEffectType.kBezierEffectTypeXp:
                end_point1 = xpStar_point1;
                 end_point2 = xpStar_point2;
                 end_endpoint = xpStar_endpoint_;
                break;
            case kBezierEffectType.kBezierEffectTypeBarn:
                 end_point1 = Barn_point1;
                 end_point2 =  Barn_point2;
                 end_endpoint = Barn_endpoint_;
                break;
            case kBezierEffectType.kBezierEffectTypeSilo:
                end_point1 = Silo_point1;
                 end_point2 = Silo_point2;
                 end_endpoint = Silo_endpoint_;
                break;
            
            case kBezierEffectType.kBezierEffectTypeTrainPoint:
                end_point1 = trainPoints_point1;
                 end_point2 = trainPoints_point2;
                 end_endpoint = trainPoints_endpoint_;
                break;

            case kBezierEffectType.kBezierEffectTypeTrainTicket:
                 end_point1 = train_point1;
                 end_point2 = train_point2;
                 end_endpoint = train_endpoint_;
                break;



        }


        GameObject bezierObject = Instantiate(BezierObjectPrefab, newPos, Quaternion.identity);
        // SetParent keeps the world position, so the converted start stays put under this
        // handler's transform.
        bezierObject.transform.SetParent(gameObject.transform);
        BezierEffectAnimation bezierEffect = bezierObject.GetComponent<BezierEffectAnimation>();



        // If the prefab lacks BezierEffectAnimation, the object is spawned and parented but never
        // animated or destroyed from here.
        if (bezierEffect != null)
        {
           // The sprite is loaded from ImagePath on every call; txt becomes the number shown on
           // the icon.
           Sprite img = SCUtil.LoadSprite(ImagePath);
            bezierEffect.CreateBezierObject(CanvasRect, MainCameraPos, newPos,
               end_point1 != null ? end_point1.position : new Vector3(0, 0, 0),
               end_point2 != null ? end_point2.position : new Vector3(0, 0, 0),
               end_endpoint != null ? end_endpoint.position : new Vector3(0, 0, 0), img ,txt);
        }
    }

    void CreateBeazierObject()
    {
        Instantiate(BezierObjectPrefab);
    }

    /// <summary>
    /// Maps a world point to the matching point on the canvas: viewport fractions scale the canvas
    /// size, the result is re-centred on the canvas's world position, and z is forced to 0. For an
    /// 800x600 canvas at (400,300) and viewport (0.25,0.5): x = 200 - 400 + 400 = 200, y = 300 -
    /// 300 + 300 = 300. sizeDelta is treated as world units, so the result lines up with the canvas
    /// only when its scale is 1.
    /// </summary>
    Vector3 ConvertPosition(Vector3 WorldObject)
    {
         Vector3 viewpoint = MainCameraPos.WorldToViewportPoint(WorldObject);
         WorldObject = new Vector3(((viewpoint.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)) + CanvasRect.gameObject.transform.position.x, ((viewpoint.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)) + CanvasRect.gameObject.transform.position.y, 0);

        return WorldObject;
    }

}
