namespace EntityFactory
{
    // this is a statemanagement enumeration
    public enum GenStatus
    {
        NONE,
        SUCCESS,
        EMPTY,
        FAIL
    }

    // this is a generation configuration enumeration
    public enum ReturnType
    {
        UNKNOWN,
        YES,
        NO,
        MAYBE
    }
    
    // this is an internal representation of what we are creating
    // for a database bindable model
    public enum DBObjectType
    {
        NotSet,
        StoredProc,
        Table,
        View,
        Query
    }

    // this is the default setting we want to come back to
    public enum DefaultSetter
    {
        ALL,
        DB,
        GENERAL,
        MODELS,
        VIEWMODELS,
        SNIPPETS
    }
}
