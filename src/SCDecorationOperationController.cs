/// <summary>
/// Returns a map whose Inputs entry holds one collect action with the fixed value "basket". The map
/// is created once per controller and refilled on each getOperationItems call.
/// </summary>
public class SCDecorationOperationController : ELObject {
    private ELMap returnable_;

    public SCDecorationOperationController () {
        returnable_ = null;
    }

    public ELMap getOperationItems() {
        populateOperations();
        return returnable_;
    }

    public  void    populateOperations() {
        if (returnable_ == null) {
            returnable_ = new ELMap();
        }

        // Generate inputmap
        ELMap inputMap  = new ELMap();
        inputMap.setKeyValue(Constants.KEY_COLLECT_ACTION, new ELString("basket"));

        returnable_.setKeyValue("Inputs", inputMap);
    }
}
