/*
 * Loads and saves application users together with their logins. After AppUserPersistence returns
 * the users, PopulateAppUserLogins fetches the logins for all of them in one call, groups them by
 * AppUserID, and refills each user's AppUserLogins list. Saving runs in a transaction. A user that
 * is kept is written before its logins, and a user marked for deletion is written after them, with
 * its logins forced into deletion as well. The transaction is completed only if every write in it
 * reports success.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    public class AppUserDataManager : BaseDataManager
    {
        internal AppUserDataManager()
        {
        }

        public AppUser ReadAppUser(int appUserID)
        {
            AppUser appUser = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read appUser info
                appUser = AppUserPersistence.Read(connection, appUserID);
                // Wrapping the single user in a one-element list lets the one-user read reuse the
                // batch login loader.
                List<AppUser> appUsers = new List<AppUser>();
                appUsers.Add(appUser);
                // Read the app user logins
                PopulateAppUserLogins(appUsers);
            }
            return appUser;
        }

        public List<AppUser> ReadAppUsers()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<AppUser> appUsers = AppUserPersistence.ReadAll(connection);
                // Read the app user logins
                PopulateAppUserLogins(appUsers);

                return appUsers;
            }
        }

        public Dictionary<int, AppUser> ReadAppUserDictionary()
        {
            Dictionary<int, AppUser> dictionary = new Dictionary<int, AppUser>();
            foreach (AppUser appUser in ReadAppUsers())
            {
                dictionary.Add(appUser.ID, appUser);
            }

            return dictionary;
        }

        public bool SaveAppUser(AppUser appUser)
        {
            bool saved = true;
            ArgumentValidation.CheckNull(appUser, "appUser");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // A kept user is saved first, so its ID exists before the logins below copy
                    // it.
                    if (!appUser.MarkedForDeletion)
                    {
                        saved &= AppUserPersistence.Save(connection, appUser);
                    }

                    foreach (AppUserLogin appUserLogin in appUser.AppUserLogins)
                    {
                        // Deleting a user forces each of its logins to be deleted. Because |= is
                        // used, a login already marked for deletion stays marked even when the
                        // user is kept.
                        appUserLogin.MarkedForDeletion |= appUser.MarkedForDeletion;
                        // Every login is given the user's current ID before it is saved, including
                        // logins that were loaded under that user.
                        appUserLogin.AppUserID = appUser.ID;
                        saved &= AppUserLoginPersistence.Save(connection, appUserLogin);
                    }

                    // A deleted user is removed only after all its logins have been processed
                    // above.
                    if (appUser.MarkedForDeletion)
                    {
                        saved &= AppUserPersistence.Save(connection, appUser);
                    }
                }

                // The &= chain makes saved false if any single write failed, and in that case
                // Complete is skipped.
                if (saved)
                {
                    transaction.Complete();
                }
            }

            return saved;
        }

        /// <summary>
        /// Rebuilds each user's login list from one batch read. Logins are bucketed by AppUserID,
        /// then every user's list is cleared and refilled from its bucket. For example, logins a,
        /// b, c with AppUserID 7, 9, 7 give buckets 7:[a, c] and 9:[b]. A user with ID 5 ends up
        /// with an empty list.
        /// </summary>
        private void PopulateAppUserLogins(List<AppUser> appUsers)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<AppUserLogin> appUserLogins = AppUserLoginPersistence.ReadAll(connection,
                    appUsers);
                Dictionary<int, List<AppUserLogin>> dictionary = new Dictionary<int, List<AppUserLogin>>();
                List<AppUserLogin> appUserLoginList;
                foreach (AppUserLogin appUserLogin in appUserLogins)
                {
                    appUserLoginList = null;
                    if (dictionary.ContainsKey(appUserLogin.AppUserID))
                    {
                        appUserLoginList = dictionary[appUserLogin.AppUserID];
                    }
                    else
                    {
                        appUserLoginList = new List<AppUserLogin>();
                        dictionary.Add(appUserLogin.AppUserID, appUserLoginList);
                    }

                    appUserLoginList.Add(appUserLogin);
                }
                foreach (AppUser appUser in appUsers)
                {
                    // Clearing before refilling stops repeated reads from duplicating logins on
                    // the same AppUser object.
                    appUser.AppUserLogins.Clear();
                    if (dictionary.ContainsKey(appUser.ID))
                    {
                        appUser.AppUserLogins.AddRange(dictionary[appUser.ID]);
                    }
                }
            }
        }
    }
}
