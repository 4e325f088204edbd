/*
 * Carries the figures a storage popup needs from the code that fills it to the code that reads it:
 * title, description, current, upgraded and used capacity, an upgrade image path, whether a next
 * level exists and a map of upgrade items, each kept in a private field behind a plain setter and
 * getter.
 */
using UnityEngine;

public class SCStoragePopUpInfo : ELObject {

    private string title_;
    private string description_;
    private int storageCap_;
    private int upgradedCap_;
    /// <summary>
    /// Nothing here ties usedCap_ to storageCap_ or rejects negative values, so any range rule is
    /// left to whoever calls the setters.
    /// </summary>
    private int usedCap_;
    private string upgradedImage_;
    private bool nextLevelExist_;
    private ELMap itemsInfo_;

    public void setTitle(string text) {
        title_ = text;
    }

    public string getTitle() {
        return title_;
    }

    public void setDescription(string text) {
        description_ = text;
    }

    public string getDescription() {
        return description_;
    }

    // storage capacity
    public void setStorageCap(int cap) {
        storageCap_ = cap;
    }

    public int getStorageCap() {
        return storageCap_;
    }

    public void setUpgradedCap(int cap) {
        upgradedCap_ = cap;
    }

    public int getUpgradedCap() {
        return upgradedCap_;
    }

    public void setUsedCap(int cap) {
        usedCap_ = cap;
    }

    public int getUsedCap() {
        return usedCap_;
    }

    //Image

    public void setUpgradedImg(string img) {
        upgradedImage_ = img;
    }

    public string getUpgradedImg() {
        return upgradedImage_;
    }
    public void setNextLevelExist(bool val){
        nextLevelExist_ = val;
    }
    public bool isNextLevelExist(){
        return nextLevelExist_;
    }

    public void setUpgradeItemsMap(ELMap obj) {
        itemsInfo_ = obj;
    }

    public ELMap getUpgradeItemsMap() {
        return itemsInfo_;
    }

}
