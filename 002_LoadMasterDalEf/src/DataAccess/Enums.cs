namespace LoadMaster.DataAccess
{
    /// <summary>
    /// Keys of the system settings rows. The seeders and the program name the same three
    /// settings in several ways; the names of one setting share one value, so they give one key.
    /// </summary>
    public enum SysConfigItemKeys
    {
        /// <summary>Default loading rules of the final stage.</summary>
        DefaultLoadingOptions = 0,
        AllLoadingOptions = DefaultLoadingOptions,
        LoadingOptions = DefaultLoadingOptions,

        /// <summary>Default loading rules of the interim stage.</summary>
        DefaultPageC = 1,
        FastLoadingOptions = DefaultPageC,
        LoadingOptionForSimulate = DefaultPageC,

        /// <summary>Default pack constraints of the six orientations.</summary>
        DefaultPacConstrainers = 2,
        PackConstrainOfCustomCase = DefaultPacConstrainers,
        GoodsPackConstrain = DefaultPacConstrainers,
        PackConstrain = DefaultPacConstrainers,
        DefaultPackConstrain = DefaultPacConstrainers
    }

    /// <summary>
    /// Roles of the members of a company. Administrator and Designer are other names of Admin
    /// and PowerUser.
    /// </summary>
    public enum RoleTypes
    {
        Admin = 0,
        Administrator = Admin,
        PowerUser = 1,
        Designer = PowerUser,
        User = 2
    }

    public enum LoginState
    {
        Success,
        NameError
    }

    /// <summary>
    /// Kinds of container type, stored as int in ContainerTypes.Type. The values are those of
    /// the program's CategoryOfContainer (Container, Flatform, FlatPallet).
    /// </summary>
    public enum ContainerTypeKeys
    {
        Container = 3,
        Platform = 6,
        Pallet = 1
    }

    /// <summary>
    /// The same kinds under the names the migration seed uses.
    /// </summary>
    public enum ContainerCategory
    {
        GeneralPurpose = ContainerTypeKeys.Container,
        Platform = ContainerTypeKeys.Platform,
        Pallet = ContainerTypeKeys.Pallet
    }

    /// <summary>
    /// How the containers of a plan are chosen; the value is the planner the engine uses
    /// (LoadingOptionContainerSelectMode).
    /// </summary>
    public enum ContainerSelectMode
    {
        StandardFirst = 0,
        SelectMostSuitable = 1,
        AssistFirst = 2,
        OnlyAssistbox = 3
    }

    /// <summary>
    /// How a package lies, stored as LocType 0 to 5.
    /// </summary>
    public enum LocationType
    {
        Undefine,
        Length,
        Width,
        Height,
        Length2Width,
        Width2Length
    }

    /// <summary>
    /// Built-in symbols; Pallet is also the default load-bearing level of a mixed pallet.
    /// </summary>
    public enum BuildInSvgIds
    {
        Pallet = 254
    }
}
