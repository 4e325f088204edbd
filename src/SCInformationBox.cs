/*
 * Fills one on-screen information panel with one of three layouts: an ingredient list for a barn
 * product, a description for a product, storage operation or in-app item, or a plain message.
 * getInstance runs the setup in order: Initialize hides every element and creates the three slot
 * lists, populateIngrediantsArray fills each list with the seven serialized slots, and refreshView
 * hides everything again before the chosen renderer turns on only the elements it fills. The three
 * lists are filled in the same slot order, so index i of each holds the icon, required label and
 * stored-count label of the same ingredient row. The static Instance points at the panel whose
 * Awake ran first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SCInformationBox : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static SCInformationBox Instance;

    /// <summary>
    /// Parallel lists of the seven ingredient slots, indexes 0 to 6. They stay null until
    /// Initialize runs and are filled by populateIngrediantsArray.
    /// </summary>
    List<Image> ingrediantSprites;
    List<Text> ingrediantsRequiredCountLabels;
    List<Text> ingrediantsInventoryCountLabels;

    public Image boxBG;
    [SerializeField] private Image itemImageIcon;
    [SerializeField] private Image ingrediantItemImage1;
    [SerializeField] private Image ingrediantItemImage2;
    [SerializeField] private Image ingrediantItemImage3;
    [SerializeField] private Image ingrediantItemImage4;
    [SerializeField] private Text msgLabel;
    [SerializeField] private Text descLabel;
    [SerializeField] private Text timeLabel;
    [SerializeField] private Text ingrediantItemNameLabel;
    [SerializeField] private Text ingrediantItemRequiredCount1;
    [SerializeField] private Text ingrediantItemRequiredCount2;
    [SerializeField] private Text ingrediantItemRequiredCount3;
    [SerializeField] private Text ingrediantItemRequiredCount4;
    [SerializeField] private Text ingrediantItemInventoryCount1;
    [SerializeField] private Text ingrediantItemInventoryCount2;
    [SerializeField] private Text ingrediantItemInventoryCount3;
    [SerializeField] private Text ingrediantItemInventoryCount4;
    [SerializeField] private Image ingrediantItemImage5;
    [SerializeField] private Text ingrediantItemRequiredCount5;
    [SerializeField] private Text ingrediantItemInventoryCount5;
    [SerializeField] private Image ingrediantItemImage6;
    [SerializeField] private Text ingrediantItemRequiredCount6;
    [SerializeField] private Text ingrediantItemInventoryCount6;
    [SerializeField] private Image ingrediantItemImage7;
    [SerializeField] private Text ingrediantItemRequiredCount7;
    [SerializeField] private Text ingrediantItemInventoryCount7;

    void Awake()
    {
        if (Instance == null) {
            Instance = this;
        }
    }

    /// <summary>
    /// Hides every text and image on the panel and replaces the three slot lists with new empty
    /// ones, so it must run before populateIngrediantsArray adds to them.
    /// </summary>
    private void Initialize()
    {

        msgLabel.enabled = false;
        descLabel.enabled = false;
        timeLabel.enabled = false;

        itemImageIcon.enabled = false;

        ingrediantItemImage1.enabled = false;
        ingrediantItemImage2.enabled = false;
        ingrediantItemImage3.enabled = false;
        ingrediantItemImage4.enabled = false;
        ingrediantItemImage5.enabled = false; 
        ingrediantItemImage6.enabled = false; 
        ingrediantItemImage7.enabled = false; 
        
        ingrediantItemNameLabel.enabled  = false;
        ingrediantItemRequiredCount1.enabled  = false;
        ingrediantItemRequiredCount2.enabled  = false;
        ingrediantItemRequiredCount3.enabled  = false;
        ingrediantItemRequiredCount4.enabled  = false;
        ingrediantItemRequiredCount5.enabled  = false; 
        ingrediantItemRequiredCount6.enabled  = false; 
        ingrediantItemRequiredCount7.enabled  = false; 

        ingrediantItemInventoryCount1.enabled  = false;
        ingrediantItemInventoryCount2.enabled  = false;
        ingrediantItemInventoryCount3.enabled  = false;
        ingrediantItemInventoryCount4.enabled  = false;
        ingrediantItemInventoryCount5.enabled  = false; 
        ingrediantItemInventoryCount6.enabled  = false; 
        ingrediantItemInventoryCount7.enabled  = false; 

        ingrediantSprites = new List<Image>();
        ingrediantsRequiredCountLabels = new List<Text>();
        ingrediantsInventoryCountLabels = new List<Text>();       
    }

    /// <summary>
    /// Builds and shows the panel in one call and returns this same component. refreshView needs
    /// the lists built here first, because resetInfoPanelUI reads indexes 0 to 6 of each.
    /// </summary>
    public SCInformationBox getInstance(string key, kInformationView viewType, int boostUpFactor)
    {
        Initialize();
        populateIngrediantsArray();
        refreshView( key,   viewType,  boostUpFactor);
        return this;
    }

    /// <summary>
    /// Adds the slots in number order, so index 0 is slot 1 and index 6 is slot 7. The Clear calls
    /// keep each list at exactly seven entries on repeat calls.
    /// </summary>
    private void populateIngrediantsArray()
    {
        ingrediantsRequiredCountLabels.Clear();
        ingrediantsInventoryCountLabels.Clear();

        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount1);
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount2);
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount3);
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount4);
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount5);  
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount6);  
        ingrediantsRequiredCountLabels.Add(ingrediantItemRequiredCount7); 


        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount1);
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount2);
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount3);
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount4);
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount5);  
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount6); 
        ingrediantsInventoryCountLabels.Add(ingrediantItemInventoryCount7); 
        
        ingrediantSprites.Clear();
        ingrediantSprites.Add(ingrediantItemImage1);
        ingrediantSprites.Add(ingrediantItemImage2);
        ingrediantSprites.Add(ingrediantItemImage3);
        ingrediantSprites.Add(ingrediantItemImage4);
        ingrediantSprites.Add(ingrediantItemImage5);
        ingrediantSprites.Add(ingrediantItemImage6);
        ingrediantSprites.Add(ingrediantItemImage7);
    }

    /// <summary>
    /// Shows a barn product's name, processing time and icon, then either its unlock level or its
    /// ingredient rows. The object stored under key must be an SCVGBarnProduct, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private void renderIngrediantsView(string key, int boostUpFactor)
    {
        SCVGBarnProduct product = (SCVGBarnProduct)VGObject.getObjectForKey(key);

        int visibleLevel = product.getVisibleFromLevel();
        int currentLevel = SCGameState.sharedGameState().getUser().getLevel();

        ingrediantItemNameLabel.enabled = true;
        string label = product.getName();

        int outputCount = product.getOutputCount();

        // With an output count of 3 the label becomes the name followed by " x3"; a count of 1 or
        // less shows the bare name.
        if(outputCount > 1)
        {   
            label += " x";
            label += outputCount;
        }

        ingrediantItemNameLabel.text = label;

        timeLabel.enabled = true;
        // The time is divided by boostUpFactor, so a factor of 2 shows half the processing time;
        // any factor above 1 also turns the label red.
        timeLabel.text = SCUtil.getFormattedTime(product.getProcessingTime() / boostUpFactor);
        if (boostUpFactor > 1) {
            timeLabel.color = Color.red;
        }
        itemImageIcon.enabled = true;

        string resourcePath = VGLoadUtil.getResourcePath(product, product.getResourceCheckPath(1));
        itemImageIcon.sprite = SCUtil.LoadSprite(resourcePath);

        // While the user's level is below the product's visible level, the description shows the
        // unlock text with that level and the method returns before any ingredient row is shown.
        if (currentLevel < visibleLevel) {

            descLabel.enabled = true;

            string locked = ELLocaleManager.EL_LOCAL_VALUE_CHAR("UNLOCK_AT_LEVEL") + " " + visibleLevel;
            descLabel.text = locked;
            return;
        }

        ELArray inputs = product.getInput();
        int inputCount = inputs.count();

        // Each input fills the slot with the same index, so a product can show at most seven
        // inputs; an eighth would index past the lists and throw ArgumentOutOfRangeException.
        // Slots past the input count stay hidden from the reset.
        for (int i = 0; i < inputCount; i++) {
            SCVGInputInfo info = (SCVGInputInfo)inputs.getValueAtIndex(i);

            string id = info.getId();
            int ingrediantRequiredCount = info.getQuantity();
            string ingrediantIconPath = SCUtil.getThumnailImagePath(id);
            // The required count is shown after a slash beside the stored-count label, so 4 held
            // of 5 needed reads as 4 and /5.
            string ingrediantRequiredCountString = "/" + ingrediantRequiredCount;

            int ingrediantInventoryCount = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(id);

            ingrediantSprites[i].enabled = true;
            ingrediantsRequiredCountLabels[i].enabled = true;
            ingrediantsInventoryCountLabels[i].enabled = true;

            ingrediantsRequiredCountLabels[i].text = ingrediantRequiredCountString;
            ingrediantsInventoryCountLabels[i].text = ingrediantInventoryCount.ToString();
            ingrediantSprites[i].sprite = SCUtil.LoadSprite(ingrediantIconPath);

            // Holding fewer than needed turns the required label red; otherwise the stored count
            // is drawn black.
            if (ingrediantInventoryCount < ingrediantRequiredCount) {
                ingrediantsRequiredCountLabels[i].color = Color.red;
            }
            else {
                ingrediantsInventoryCountLabels[i].color = Color.black;
            }
        }
    }

    /// <summary>
    /// Hides every element, then draws only the layout chosen by viewType; any other viewType
    /// leaves the panel blank. For kMessageView the key itself is the message text.
    /// </summary>
    public void refreshView( string key, kInformationView viewType, int boostUpFactor )
    {
        resetInfoPanelUI();

        if( viewType == kInformationView.kIngrediantsView )
        {
            renderIngrediantsView(key, boostUpFactor);           
        }

        else if( viewType == kInformationView.kDescriptiveView )
        {
            renderDescriptiveView(key, boostUpFactor);            
        }

        else if( viewType == kInformationView.kMessageView)
        {
            renderMessageView(key);
        }
    }

    private void renderMessageView( string msg)
    {
        msgLabel.text = msg;
        msgLabel.enabled = true;          
    }

    /// <summary>
    /// Loops over exactly seven slots, matching the seven entries populateIngrediantsArray adds.
    /// Only visibility is reset; text, sprites and colours set earlier are left as they were on the
    /// hidden elements.
    /// </summary>
    private void resetInfoPanelUI()
    {
        for (int i = 0; i < 7; i++) {

            ingrediantSprites[i].enabled = false;
            ingrediantsRequiredCountLabels[i].enabled = false;
            ingrediantsInventoryCountLabels[i].enabled = false;
        }

        msgLabel.enabled = false;
        descLabel.enabled = false;
        timeLabel.enabled = false;
        itemImageIcon.enabled = false;
        ingrediantItemNameLabel.enabled = false;
    }

    /// <summary>
    /// Uses the number before the first underscore in key to choose the object type: 1 is an
    /// SCVGProduct, 3 an SCVGStorageOperationProduct and 2 an in-app item, and any other number
    /// shows nothing. An empty key returns at once with the panel still blank, and a first segment
    /// that is not an integer makes int.Parse throw FormatException.
    /// </summary>
    private void renderDescriptiveView( string key, int boostUpFactor)
    {
        if (key == "") {
            return; 
        }

        string str = key.Split('_')[0];
        int a = 0;
        if (str != null) {
            a = int.Parse(str);
        }

        string descString;

        VGProduct vgProduct = null;

        // SCVGProduct
        if (a == 1) {
            SCVGProduct vgProdKey = (SCVGProduct)VGObject.getObjectForKey(key);
            if (vgProdKey != null) {
                descString = vgProdKey.getDescription();
                vgProduct = vgProdKey;
            }
            else {
                return;
            }
        }
        else if (a == 3) {
            SCVGStorageOperationProduct storageOperationProductKey = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);

            if (storageOperationProductKey != null) {
                descString = storageOperationProductKey.getDescription();
                vgProduct = storageOperationProductKey;
            }
            else {
                return;
            }
        }
        else {
            if (a == 2) {
                // The second part of the key selects the currency shown by the icon.
                str = key.Split('_')[1];
                // For a key such as 2_1 this second segment is 1, which picks the gem icon. The
                // key needs at least two segments, or the index throws IndexOutOfRangeException.
                int guuidStr = int.Parse(str);

                SCVGInAppItem inAppItemKey = (SCVGInAppItem)VGObject.getObjectForKey(key);

                if (inAppItemKey != null) {
                    descString = inAppItemKey.getDescription();
                }
                else {
                    // A missing in-app item still gets its currency icon, shown with an empty
                    // description.
                    descString = "";
                }

                // 2 shows the coin icon, 1 the gem icon; any other value shows nothing.
                if (guuidStr == 2) {
                    descLabel.text = descString;
                    itemImageIcon.sprite =  SCUtil.LoadSprite("Common/coin_info_icon");
                }
                else if (guuidStr == 1) {
                    descLabel.text = descString;
                   itemImageIcon.sprite = SCUtil.LoadSprite("Common/gem_info_icon");
                }
                else {

                    return;
                }
                // The in-app layout shows only the description and the icon, never the name label,
                // and returns before the shared code below.
                descLabel.enabled = true;
                itemImageIcon.enabled = true;
                return;
            }

            return;
        }
        // Reached only from types 1 and 3, where vgProduct was set, so the name, icon and
        // description can be shown for either.
        descLabel.enabled = true;

        itemImageIcon.enabled = true;
        string name = vgProduct.getName();

        ingrediantItemNameLabel.enabled = true;
        ingrediantItemNameLabel.text = name;


        string resourcePath = VGLoadUtil.getResourcePath(vgProduct, vgProduct.getResourceCheckPath(1));
        itemImageIcon.sprite = SCUtil.LoadSprite(resourcePath);

        int visibleLevel = vgProduct.getVisibleFromLevel();
        // A product still locked at the user's level shows the unlock text in place of its
        // description.
        if (SCGameState.sharedGameState().getUser().getLevel() < visibleLevel) {
            descString = ELLocaleManager.EL_LOCAL_VALUE("UNLOCK_AT_LEVEL") + " " + visibleLevel;
        }

        descLabel.text = descString;
       
    }
}
