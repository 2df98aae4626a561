using System.Collections.Generic;
using System.Linq;
using BriviRel.Entities;
using Newtonsoft.Json;
using Realms;

namespace BriviRel.Service
{
    /// <summary>A recent place as the phone's database keeps it.</summary>
    public class RecentLocationRealm : RealmObject
    {
        public int Id { get; set; }

        public System.Guid FK_UserID { get; set; }

        public int CompanyID { get; set; }

        public double Latitude { get; set; }

        public double Longtitude { get; set; }

        public string AddressName { get; set; }
    }

    /// <summary>Objects kept on the phone (TRealm in its database), handed out as TResponse.</summary>
    public interface IRealmBaseService<TRealm, TResponse> where TRealm : RealmObject
    {
        /// <summary>Every object kept.</summary>
        List<TResponse> All();

        /// <summary>Keeps the object under the next Id, which it gets.</summary>
        TResponse Add(TResponse item);
    }

    /// <summary>The phone's database (Realm), objects copied property by property between TRealm and TResponse.</summary>
    public class RealmBaseService<TRealm, TResponse> : IRealmBaseService<TRealm, TResponse> where TRealm : RealmObject
    {
        public List<TResponse> All()
        {
            using (var realm = Realm.GetInstance())
            {
                return realm.All<TRealm>().ToList().Select(Copy<TResponse>).ToList();
            }
        }

        public TResponse Add(TResponse item)
        {
            using (var realm = Realm.GetInstance())
            {
                var kept = Copy<TRealm>(item);
                var id = typeof(TRealm).GetProperty("Id");
                if (id != null)
                {
                    id.SetValue(kept, realm.All<TRealm>().ToList().Select(x => (int)id.GetValue(x)).DefaultIfEmpty().Max() + 1);
                }
                realm.Write(() => realm.Add(kept));
                return Copy<TResponse>(kept);
            }
        }

        private static T Copy<T>(object item) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(item));
    }
}
