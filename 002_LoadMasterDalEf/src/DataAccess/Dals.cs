/*
 * Declares the data-access contracts, one interface per kind of stored record, each taking and
 * returning the DTOs of this namespace. A caller opens an IDalManager through DalFactory and asks
 * it for one of these with GetProvider<T>, since an interface type meets that method's class
 * constraint. Catalogue records, tasks and users are scoped by a subscription Guid, while the
 * content of a task is reached through the task's Guid.
 */
using System;
using System.Collections.Generic;

namespace LoadMaster.DataAccess
{
    /// <summary>
    /// Relations are written one pair at a time but removed for a whole upcase at once.
    /// GetUpcaseNames goes from an under case to the names of the cases above it.
    /// </summary>
    public interface ICaseRelationDal
    {
        void Insert(CaseRelationDto data);
        void DeleteByUpcase(Guid upcaseRef);
        string[] GetUpcaseNames(Guid undercaseRef);
    }

    public interface IContainerTypeDal
    {
        /// <summary>
        /// This overload narrows the fetch to the given names within one subscription.
        /// </summary>
        List<ContainerTypeDto> FetchList(string[] names, Guid subscibeID);
        List<ContainerTypeDto> FetchList(Guid subscribeID);
        /// <summary>
        /// The paged fetch and GetTotalCount take the same filter and subscription, so together
        /// they give the page count: 45 matches at 20 per page make 3 pages.
        /// </summary>
        List<ContainerTypeDto> FetchList(Guid subscribeID, string nameFilter, int currentPage, int pageSize);
        ContainerTypeDto Fetch(string name, Guid subscibeID);
        ContainerTypeDto Fetch(Guid id);
        bool Exists(string name, Guid subscribeID);
        bool Exists(string name, Guid id, Guid subscribeID);
        void Insert(ContainerTypeDto item);
        void Update(ContainerTypeDto item);
        void Delete(Guid id);
        int GetTotalCount(string nameFilter, Guid subscribeID);
    }

    public interface IGoodsTypeDal
    {
        /// <summary>
        /// Paged the same way as container types, with GetTotalCount below taking the same filter.
        /// </summary>
        List<GoodsTypeDto> Fetch(Guid subscribeID, string nameFilter, int currentPage, int pageSize);
        List<GoodsTypeDto> FetchAll(Guid subscribeID);
        GoodsTypeDto Fetch(Guid id);
        bool Exists(string name, Guid subscribeID);
        bool Exists(string name, Guid id, Guid subscribeID);
        void Insert(GoodsTypeDto item);
        void Update(GoodsTypeDto item);
        void Delete(Guid id);
        int GetTotalCount(string nameFilter, Guid subscribeID);
    }

    public interface IInformVendorDal
    {
        void Inform(Guid subscribeID, string username, string title, string details);
    }

    public interface ILoadBlockDal
    {
        /// <summary>
        /// Blocks are fetched all at once by the Guid of the unit that holds them, but written one
        /// at a time.
        /// </summary>
        List<LoadBlockDto> Fetch(Guid unitRef);
        void Insert(LoadBlockDto item);
        void Update(LoadBlockDto item);
        void Delete(Guid id);
    }

    public interface ILoadingOptionsDal
    {
        /// <summary>
        /// Unlike the other fetches, this one returns an IEnumerable rather than a List, so a
        /// caller that needs a count or an index must copy it first.
        /// </summary>
        IEnumerable<LoadingOptionsDto> FetchList(Guid taskRef);
        bool Exists(Guid id);
        void Insert(LoadingOptionsDto item);
        void Update(LoadingOptionsDto item);
        void Delete(Guid id);
    }

    public interface ILoadingTaskDal
    {
        List<LoadingTaskDto> Fetch(Guid subscribeID);
        List<LoadingTaskDto> Fetch(string name, Guid subscribID);
        List<LoadingTaskDto> Fetch(string nameFilter, int currentPage, int pageSize, Guid subscribeID);
        LoadingTaskDto FetchTask(Guid id);
        bool Exists(Guid id);
        bool Exists(string name, Guid subscribeID);
        void Insert(LoadingTaskDto item);
        void Update(LoadingTaskDto item);
        void Delete(Guid id);
        int GetTotalCount(string nameFilter, Guid subscribeID);
    }

    public interface IPackedUnitDal
    {
        /// <summary>
        /// loadStage narrows a task's units to one stage, the same number PackedUnitDto carries as
        /// LoadStage.
        /// </summary>
        List<PackedUnitDto> Fetch(Guid taskRef, int loadStage);
        PackedUnitDto Fetch(Guid id);
        bool Exists(Guid id);
        void Insert(PackedUnitDto item);
        void Update(PackedUnitDto item);
        void Delete(Guid id);
    }

    public interface IPackingContainerDal
    {
        List<PackingContainerDto> Fetch(Guid taskRef);
        List<PackingContainerDto> Fetch(Guid taskRef, int stage);
        bool Exists(Guid id);
        void Insert(PackingContainerDto item);
        void Update(PackingContainerDto item);
        void Delete(Guid id);
    }

    public interface IPackingGoodsDal
    {
        List<PackingGoodsDto> Fetch(Guid taskRef);
        bool Exists(Guid id);
        void Insert(PackingGoodsDto item);
        void Update(PackingGoodsDto item);
        void Delete(Guid id);
    }

    public interface IRegisterDal
    {
        /// <summary>
        /// The bool result comes with its messages through the errors list, as with IUserDal.Add.
        /// </summary>
        bool RegisterUser(RegisterDto registerDto, out List<string> errors);
    }

    public interface ISysConfigDal
    {
        void Delete(int id);
        /// <summary>
        /// Settings are read by their string key but deleted by SysConfigDto's int ID.
        /// </summary>
        SysConfigDto Fetch(string key);
        bool HasInitialized();
        void Insert(SysConfigDto item);
        void Update(SysConfigDto item);
    }

    public interface IUserDal
    {
        bool Add(string username, string password, string[] roles, Guid subscribeID, out List<string> errors);
        int ChangePassword(string username, string newPassword, string oldPassword);
        void Delete(string username);
        UserDto Fetch(string username);
        List<UserDto> FetchList(Guid subscribeID);
        Guid GetSubscribeID(string username);
        /// <summary>
        /// Sign-in yields a LoginState value rather than a bool.
        /// </summary>
        LoginState PasswordSignIn(string username, string password);
        void Update(UserDto userData);
    }

    public interface IUserProfileDal
    {
        /// <summary>
        /// Profiles are found by user name, and Update takes the whole profile.
        /// </summary>
        UserProfileDto Fetch(string username);
        void Update(UserProfileDto profile);
    }
}
