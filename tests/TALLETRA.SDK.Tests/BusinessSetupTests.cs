/*
 * Exercises the data managers reached through a shared Session against the class fixture's
 * TestDatabase. Most tests follow one round trip: build an entity with its child collections, save
 * it, read it back, edit it or mark a child for deletion, save again, then delete the whole
 * entity. Saved and Deleted carry the common checks; Deleted uses the fixture's raw Count and
 * Logged queries to confirm that each removed row is gone and recorded. Tests look rows up by the
 * new ID rather than by totals. A few tests need no database and check in-memory behaviour of
 * DefinitionCategory and SynchronizationLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORSATRA.Framework.Localization;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Misc;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 14-25, 43 and 44: definitions, the business set-up, configuration, synchronization logs
    /// and report templates.
    /// </summary>
    public class BusinessSetupTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Gives raw access to the database (Count, Logged, Scalar), so checks do not depend on the
        /// data managers they test.
        /// </summary>
        readonly TestDatabase db;
        /// <summary>
        /// Source of every data manager used below; it is taken from the fixture, so all tests in
        /// the class use the same one.
        /// </summary>
        readonly Session session;

        /// <summary>
        /// xUnit passes the same fixture instance to each test of the class, so both fields refer
        /// to shared state.
        /// </summary>
        public BusinessSetupTests(TestDatabase fixture)
        {
            db = fixture;
            session = fixture.Session;
        }

        /// <summary>
        /// Saves a new entity, then finds it in the full list, in the dictionary and by ID.
        /// </summary>
        static T Saved<T>(T entity, Func<T, int> id, Func<T, bool> save, Func<int, T> read, Func<IEnumerable<T>> list, Func<Dictionary<int, T>> dictionary) where T : BaseEntity
        {
            // A false result means the save failed; the tests never expect an exception from a
            // save.
            Assert.True(save(entity));
            int key = id(entity);
            // A key of 0 after saving means no ID was assigned; reads of unknown IDs or codes also
            // return an entity with ID 0.
            Assert.NotEqual(0, key);
            // The predicate form of Single fails on a missing row and also on a duplicate, so one
            // save must yield exactly one listed row.
            Assert.Single(list(), e => id(e) == key);
            // The dictionary is keyed by ID; a missing key throws KeyNotFoundException and fails
            // the test.
            Assert.Equal(key, id(dictionary()[key]));
            T back = read(key);
            Assert.Equal(key, id(back));
            // A fresh read must not be dirty, so the returned copy can be edited and later IsDirty
            // checks mean something; callers work on this copy, not on the original.
            Assert.False(back.IsDirty);
            return back;
        }

        /// <summary>
        /// Deletes the entity, then checks that each row (table, ID, table, ID, ...) is gone and logged.
        /// </summary>
        void Deleted<T>(T entity, Func<T, bool> save, params object[] rows) where T : BaseEntity
        {
            // Deletion goes through the same save method as inserts and updates, driven by this
            // flag.
            entity.MarkedForDeletion = true;
            Assert.True(save(entity));
            // rows is read in pairs, a table name then an int ID; an odd count would index past
            // the end, and a non-int ID fails the cast.
            for (int i = 0; i < rows.Length; i += 2)
            {
                Assert.Equal(0, db.Count((string)rows[i], "ID", rows[i + 1]));
                // Each removed row must also leave an entry in the deletion log that the fixture
                // reads.
                Assert.True(db.Logged((string)rows[i], (int)rows[i + 1]));
            }
        }

        static WorkSchedule Schedule(int day, int open, int close)
        {
            // Hours become TimeSpans, so Schedule(1, 9, 17) is 09:00 to 17:00 on day 1; lunch
            // times stay unset.
            return new WorkSchedule { DayValue = day, OpenTime = TimeSpan.FromHours(open), CloseTime = TimeSpan.FromHours(close) };
        }

        static void Each<T>(Func<T, Definition> read, Func<T, string> shortDescription)
        {
            // Walks every declared value of the enum, so adding a member without a seeded row
            // makes this test fail.
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                Definition definition = read(value);
                // A non-zero ID shows the seeded row was found, and the short description must
                // match the enum's own mapping.
                Assert.NotEqual(0, definition.ID);
                Assert.Equal(shortDescription(value), definition.ShortDescription);
            }
        }

        [Fact]
        public void EveryReadDefinitionOverloadFindsItsSeededRow()
        {
            var dm = session.DefinitionDataManager;
            // Each line converts the overload of ReadDefinition that takes this enum type into the
            // Func<T, Definition> that Each expects.
            Each<Definition.AppointmentStatus>(dm.ReadDefinition, Definition.AppointmentStatusToShortDescription);
            Each<Definition.InvoiceType>(dm.ReadDefinition, Definition.InvoiceTypeToShortDescription);
            Each<Definition.QuoteStatus>(dm.ReadDefinition, Definition.QuoteStatusToShortDescription);
            Each<Definition.InvoiceEntryType>(dm.ReadDefinition, Definition.InvoiceEntryTypeToShortDescription);
            Each<Definition.ItemType>(dm.ReadDefinition, Definition.ItemTypeToShortDescription);
            Each<Definition.TenderType>(dm.ReadDefinition, Definition.TenderTypeToShortDescription);
            Each<Definition.TaskType>(dm.ReadDefinition, Definition.TaskTypeToShortDescription);
            Each<Definition.TaskStatus>(dm.ReadDefinition, Definition.TaskStatusToShortDescription);
            Each<Definition.ContactType>(dm.ReadDefinition, Definition.ContactTypeToShortDescription);
            Each<Definition.TemplateType>(dm.ReadDefinition, Definition.TemplateTypeToShortDescription);
            Each<Definition.ExternalSourceType>(dm.ReadDefinition, Definition.ExternalSourceTypeToShortDescription);
            Each<Definition.SynchronizationEntityType>(dm.ReadDefinition, Definition.SynchronizationEntityTypeToShortDescription);
            Each<Definition.SynchronizationAction>(dm.ReadDefinition, Definition.SynchronizationActionToShortDescription);
            Each<Definition.CommunicationType>(dm.ReadDefinition, Definition.CommunicationTypeToShortDescription);

            DefinitionCategory gender = dm.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.Gender);
            // Sequence equality is ordered, so the category's definitions must come back in
            // exactly this order.
            Assert.Equal(new[] { "F", "M", "U" }, gender.Definitions.Select(d => d.ShortDescription));
        }

        [Fact]
        public void SavesADefinitionCategoryWithItsDefinitions()
        {
            var dm = session.DefinitionCategoryDataManager;
            // The token stays literal when saved; only the localized read below replaces it.
            var category = new DefinitionCategory { Category = "Rooms", CategoryType = "U", Description = "|Place| rooms" };
            category.Definitions.Add(new Definition { DisplayOrder = 2, Description = "|Place| front", Color = System.Drawing.Color.Red });
            // The original objects receive their IDs on save, which later lines use through
            // category.Definitions.
            category.Definitions.Add(new Definition { DisplayOrder = 1, ShortDescription = "B" });

            DefinitionCategory back = Saved(category, c => c.ID, dm.SaveDefinitionCategory, dm.ReadDefinitionCategory, dm.ReadDefinitionCategories, dm.ReadDefinitionCategoryDictionary);
            // Colors are compared as ARGB values because Color equality also compares the color's
            // name, and a read-back color need not be the named Red.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), back.FindDefinition(category.Definitions[0].ID).Color.ToArgb());
            back.FindDefinition("B").MarkedForDeletion = true;
            back.FindDefinition(category.Definitions[0].ID).Value1 = "V";
            // One save both deletes "B" and updates the other definition.
            Assert.True(dm.SaveDefinitionCategory(back));

            // DefinitionDataManager reads it with its descriptions localized.
            Localizer.SetReplacement("|Place|", "Salon");
            try
            {
                // A read through DefinitionDataManager, not the category manager that saved it,
                // applies the replacement.
                back = session.DefinitionDataManager.ReadDefinitionCategory(category.ID);
                Assert.Equal("Salon rooms", back.Description);
                // Single also proves that "B" was deleted.
                Assert.Equal("Salon front", back.Definitions.Single().Description);
                Assert.Equal("V", back.Definitions.Single().Value1);
            }
            finally
            {
                // The replacement is removed even when an assertion fails, so later tests do not
                // see localized text.
                Localizer.Replacements.RemoveAll(r => r.Token == "|Place|");
            }
            // Deletion here runs through DefinitionDataManager's save. "B", already deleted
            // earlier, must still be absent and logged.
            Deleted(back, session.DefinitionDataManager.SaveDefinitionCategory, "DefinitionCategory", category.ID, "Definition", category.Definitions[0].ID, "Definition", category.Definitions[1].ID);
            // Reading a deleted ID returns an empty entity with ID 0, not null.
            Assert.Equal(0, session.DefinitionDataManager.ReadDefinitionCategory(category.ID).ID);
        }

        [Fact]
        public void AFailedSaveRollsBackTheCategoryAndItsDefinitions()
        {
            // Category may not be null, so the category insert fails.
            var category = new DefinitionCategory { Category = null, CategoryType = "U", Description = "Broken" };
            category.Definitions.Add(new Definition { ShortDescription = "ROLLBACK" });
            // The failure shows up as a false result.
            Assert.False(session.DefinitionCategoryDataManager.SaveDefinitionCategory(category));
            // No definition with the marker may remain, so the child insert does not survive the
            // failed parent insert.
            Assert.Equal(0, db.Count("Definition", "ShortDescription", "ROLLBACK"));
        }

        [Fact]
        public void ACategoryKnowsItsCodeItsColumnsAndItsOrder()
        {
            var category = new DefinitionCategory { Category = "ScheduledAppointmentStatusDetail", CategoryType = "P" };
            // The stored strings are parsed into enums; type "P" maps to PropertyChange.
            Assert.Equal(DefinitionCategory.CategoryEnum.ScheduledAppointmentStatusDetail, category.CategoryCode);
            Assert.Equal(DefinitionCategory.CategoryTypeEnum.PropertyChange, category.CategoryTypeCode);
            bool preference, color, icon, value1, value2, value3, value4;
            // The out flags say which columns apply to this category; here only preference and
            // color do.
            category.GetApplicability(out preference, out color, out icon, out value1, out value2, out value3, out value4);
            Assert.True(preference && color);
            Assert.False(icon || value1 || value2 || value3 || value4);

            category.Category = "NoSuchCategory";
            // An unknown category name gives None rather than an exception.
            Assert.Equal(DefinitionCategory.CategoryEnum.None, category.CategoryCode);
            category.Definitions.Add(new Definition { DisplayOrder = 2, Description = "A" });
            category.Definitions.Add(new Definition { DisplayOrder = 1, Description = "Z" });
            category.Definitions.Add(new Definition { DisplayOrder = 1, Description = "B" });
            // Sort orders by DisplayOrder and then by Description: (1,B), (1,Z), (2,A) gives B, Z,
            // A.
            category.Sort();
            Assert.Equal(new[] { "B", "Z", "A" }, category.Definitions.Select(d => d.Description));
        }

        [Fact]
        public void SavesAnAppUserWithLogins()
        {
            var dm = session.AppUserDataManager;
            var user = new AppUser { Name = "Ann" };
            // A new AppUser already has a ContactInfo, so no assignment is needed.
            user.ContactInfo.FirstName = "Ann";
            user.AppUserLogins.Add(new AppUserLogin { LoginName = "ann" });
            user.AppUserLogins.Add(new AppUserLogin { LoginName = "ann2" });

            AppUser back = Saved(user, u => u.ID, dm.SaveAppUser, dm.ReadAppUser, dm.ReadAppUsers, dm.ReadAppUserDictionary);
            Assert.Equal("Ann", back.ContactInfo.FirstName);
            // Logins are sorted before comparison because the read order is not asserted.
            Assert.Equal(new[] { "ann", "ann2" }, back.AppUserLogins.Select(l => l.LoginName).OrderBy(n => n));

            back.ContactInfo.FirstName = "Anne";
            // Changing the child ContactInfo makes the user dirty, so the save below writes it.
            Assert.True(back.IsDirty);
            back.AppUserLogins[0].MarkedForDeletion = true;
            Assert.True(dm.SaveAppUser(back));
            // The fresh read shows both the contact change and the login deletion.
            back = dm.ReadAppUser(user.ID);
            Assert.Equal("Anne", back.ContactInfo.FirstName);
            Assert.Single(back.AppUserLogins);
            // Both logins and the contact info are listed from the original object: a deleted user
            // takes them along.
            Deleted(back, dm.SaveAppUser, "AppUser", user.ID, "AppUserLogin", user.AppUserLogins[0].ID, "AppUserLogin", user.AppUserLogins[1].ID, "ContactInfo", user.ContactInfo.ID);
        }

        [Fact]
        public void SavesTheBusinessInformationWithWorkSchedules()
        {
            var dm = session.BusinessInformationDataManager;
            // Edits the record that already exists instead of inserting a new one.
            BusinessInformation info = dm.ReadBusinessInformation();
            info.Name = "Acme Salon";
            // The finance method is a Definition looked up by its short description in its
            // category.
            info.FinanceChargeCalculationMethod = session.DefinitionDataManager.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.FinanceChargeCalculationMethod).FindDefinition("ID");
            info.WorkSchedules.Add(Schedule(1, 9, 17));
            // Only the lunch end is set, so the lunch start remains unset.
            info.WorkSchedules[0].LunchEndTime = TimeSpan.FromHours(13);
            info.WorkSchedules.Add(Schedule(2, 8, 16));
            Assert.True(dm.SaveBusinessInformation(info));

            BusinessInformation back = dm.ReadBusinessInformation();
            Assert.Equal("Acme Salon", back.Name);
            Assert.Equal("ID", back.FinanceChargeCalculationMethod.ShortDescription);
            WorkSchedule monday = back.WorkSchedules.Single(s => s.DayValue == 1);
            Assert.Equal(TimeSpan.FromHours(13), monday.LunchEndTime);
            // A time never set (no lunch break) is stored as a null and read back as unset.
            Assert.Equal(TimeSpan.MinValue, monday.LunchStartTime);

            monday.CloseTime = TimeSpan.FromHours(18);
            // Deleting a child schedule and editing another go through one parent save.
            back.WorkSchedules.Single(s => s.DayValue == 2).MarkedForDeletion = true;
            Assert.True(dm.SaveBusinessInformation(back));
            // Single proves that only the day-1 schedule remains, with its new close time.
            Assert.Equal(TimeSpan.FromHours(18), dm.ReadBusinessInformation().WorkSchedules.Single().CloseTime);

            // A second, new record tests deletion without touching the one the program reads.
            var other = new BusinessInformation { Name = "Branch" };
            other.WorkSchedules.Add(Schedule(3, 10, 14));
            Assert.True(dm.SaveBusinessInformation(other));
            // The day-2 schedule deleted earlier from the first record is also checked as gone and
            // logged.
            Deleted(other, dm.SaveBusinessInformation, "BusinessInformation", other.ID, "WorkSchedule", other.WorkSchedules[0].ID, "WorkSchedule", info.WorkSchedules[1].ID, "ContactInfo", other.ContactInfo.ID);
        }

        [Fact]
        public void SavesALaborRate()
        {
            var dm = session.LaborRateDataManager;
            var rate = new LaborRate { Code = "STD", Description = "Standard", HourlyRate = 42.5m };
            LaborRate back = Saved(rate, r => r.ID, dm.SaveLaborRate, dm.ReadLaborRate, dm.ReadLaborRates, dm.ReadLaborRateDictionary);
            // Decimal rates round-trip exactly.
            Assert.Equal(42.5m, back.HourlyRate);

            back.HourlyRate = 45m;
            Assert.True(dm.SaveLaborRate(back));
            Assert.Equal(45m, dm.ReadLaborRate(rate.ID).HourlyRate);
            Deleted(back, dm.SaveLaborRate, "LaborRate", rate.ID);
        }

        [Fact]
        public void SavesAProviderWithWorkSchedules()
        {
            var dm = session.ProviderDataManager;
            // Taken a minute early so clock differences cannot exclude the provider from the query
            // below.
            DateTime before = DateTime.Now.AddMinutes(-1);
            // The labor rate is given by ID only and comes back with that ID.
            var provider = new Provider { Code = "P1", Name = "Pat", LaborRate = new LaborRate(3) };
            provider.ContactInfo.LastName = "Smith";
            provider.WorkSchedules.Add(Schedule(1, 9, 17));

            Provider back = Saved(provider, p => p.ID, dm.SaveProvider, dm.ReadProvider, dm.ReadProviders, dm.ReadProviderDictionary);
            Assert.Equal("Smith", back.ContactInfo.LastName);
            Assert.Equal(3, back.LaborRate.ID);
            // ReadProvider also looks providers up by code; an unknown code gives ID 0.
            Assert.Equal(provider.ID, dm.ReadProvider("P1").ID);
            Assert.Equal(0, dm.ReadProvider("none").ID);
            // ReadProviders(DateTime) returns a dictionary keyed by ID that includes the provider
            // for a time before its save but not for one after it.
            Assert.True(dm.ReadProviders(before).ContainsKey(provider.ID));
            Assert.False(dm.ReadProviders(DateTime.Now.AddMinutes(1)).ContainsKey(provider.ID));

            back.Name = "Patricia";
            back.WorkSchedules.Add(Schedule(2, 9, 12));
            Assert.True(dm.SaveProvider(back));
            back = dm.ReadProvider(provider.ID);
            Assert.Equal("Patricia", back.Name);
            Assert.Equal(2, back.WorkSchedules.Count);
            // Deleting a provider also removes its schedules, contact info and custom info.
            Deleted(back, dm.SaveProvider, "Provider", provider.ID, "WorkSchedule", back.WorkSchedules[0].ID, "WorkSchedule", back.WorkSchedules[1].ID, "ContactInfo", provider.ContactInfo.ID, "CustomInfo", provider.CustomInfo.ID);
        }

        [Fact]
        public void SavesAProviderGroupWithEntries()
        {
            var provider = new Provider { Name = "Lee" };
            // The provider is saved first so the group entry refers to a real ID.
            Assert.True(session.ProviderDataManager.SaveProvider(provider));
            var dm = session.ProviderGroupDataManager;
            var group = new ProviderGroup { Code = "G1", Name = "Stylists" };
            group.ProviderGroupEntries.Add(new ProviderGroupEntry { OrdinalValue = 1, Provider = provider });

            ProviderGroup back = Saved(group, g => g.ID, dm.SaveProviderGroup, dm.ReadProviderGroup, dm.ReadProviderGroups, dm.ReadProviderGroupDictionary);
            Assert.Equal(provider.ID, back.ProviderGroupEntries.Single().Provider.ID);

            back.Name = "Senior stylists";
            // A changed child value is written by the parent's save.
            back.ProviderGroupEntries[0].OrdinalValue = 5;
            Assert.True(dm.SaveProviderGroup(back));
            back = dm.ReadProviderGroup(group.ID);
            Assert.Equal("Senior stylists", back.Name);
            Assert.Equal(5, back.ProviderGroupEntries.Single().OrdinalValue);
            Deleted(back, dm.SaveProviderGroup, "ProviderGroup", group.ID, "ProviderGroupEntry", back.ProviderGroupEntries[0].ID);
        }

        [Fact]
        public void SavesAResourceWithWorkSchedules()
        {
            var dm = session.ResourceDataManager;
            var resource = new Resource { Code = "R1", Name = "Chair 1" };
            resource.WorkSchedules.Add(Schedule(1, 9, 17));

            Resource back = Saved(resource, r => r.ID, dm.SaveResource, dm.ReadResource, dm.ReadResources, dm.ReadResourceDictionary);
            Assert.Single(back.WorkSchedules);
            // Resources can also be read by code.
            Assert.Equal(resource.ID, dm.ReadResource("R1").ID);

            back.Notes = "By the window";
            back.WorkSchedules[0].DayValue = 3;
            Assert.True(dm.SaveResource(back));
            back = dm.ReadResource(resource.ID);
            Assert.Equal("By the window", back.Notes);
            Assert.Equal(3, back.WorkSchedules.Single().DayValue);
            // Resources carry custom info but no contact info, so only these rows are checked.
            Deleted(back, dm.SaveResource, "Resource", resource.ID, "WorkSchedule", back.WorkSchedules[0].ID, "CustomInfo", resource.CustomInfo.ID);
        }

        [Fact]
        public void SavesAResourceGroupWithEntries()
        {
            var resource = new Resource { Name = "Room" };
            Assert.True(session.ResourceDataManager.SaveResource(resource));
            var dm = session.ResourceGroupDataManager;
            var group = new ResourceGroup { Code = "RG", Name = "Rooms" };
            group.ResourceGroupEntries.Add(new ResourceGroupEntry { OrdinalValue = 1, Resource = resource });

            ResourceGroup back = Saved(group, g => g.ID, dm.SaveResourceGroup, dm.ReadResourceGroup, dm.ReadResourceGroups, dm.ReadResourceGroupDictionary);
            Assert.Equal(resource.ID, back.ResourceGroupEntries.Single().Resource.ID);

            back.Name = "All rooms";
            Assert.True(dm.SaveResourceGroup(back));
            Assert.Equal("All rooms", dm.ReadResourceGroup(group.ID).Name);
            Deleted(back, dm.SaveResourceGroup, "ResourceGroup", group.ID, "ResourceGroupEntry", back.ResourceGroupEntries[0].ID);
        }

        [Fact]
        public void SavesATask()
        {
            var user = new AppUser { Name = "Max" };
            // The user is saved first so the task can refer to its ID.
            Assert.True(session.AppUserDataManager.SaveAppUser(user));
            var dm = session.TaskDataManager;
            var definitions = session.DefinitionDataManager;
            // Type and status are seeded definitions read by enum value.
            var task = new Task { TaskType = definitions.ReadDefinition(Definition.TaskType.UserDefined), TaskStatus = definitions.ReadDefinition(Definition.TaskStatus.Open), AppUser = user };

            Task back = Saved(task, t => t.ID, dm.SaveTask, dm.ReadTask, dm.ReadTasks, dm.ReadTaskDictionary);
            Assert.Equal("OP", back.TaskStatus.ShortDescription);
            Assert.Equal(user.ID, back.AppUser.ID);

            back.TaskStatus = definitions.ReadDefinition(Definition.TaskStatus.Completed);
            // A second reference to the same user, stored in a separate field, is checked below.
            back.CompletedAppUser = user;
            Assert.True(dm.SaveTask(back));
            back = dm.ReadTask(task.ID);
            Assert.Equal("CP", back.TaskStatus.ShortDescription);
            Assert.Equal(user.ID, back.CompletedAppUser.ID);
            Deleted(back, dm.SaveTask, "Task", task.ID);
        }

        [Fact]
        public void SavesATimeCard()
        {
            var dm = session.TimeCardDataManager;
            // The user is given by ID only and is not saved by this test.
            var card = new TimeCard { AppUser = new AppUser(7), WorkstationName = "Desk", TimeIn = new DateTime(2030, 1, 1, 9, 0, 0), PunchOutReason = "L" };
            TimeCard back = Saved(card, c => c.ID, dm.SaveTimeCard, dm.ReadTimeCard, dm.ReadTimeCards, dm.ReadTimeCardDictionary);

            back.TimeOut = new DateTime(2030, 1, 1, 17, 30, 0);
            back.Hours = 8.5;
            Assert.True(dm.SaveTimeCard(back));
            back = dm.ReadTimeCard(card.ID);
            Assert.Equal(8.5, back.Hours);
            // The time-out must come back exactly as set, down to the minute.
            Assert.Equal(new DateTime(2030, 1, 1, 17, 30, 0), back.TimeOut);
            Deleted(back, dm.SaveTimeCard, "TimeCard", card.ID);
        }

        [Fact]
        public void SavesATimeLog()
        {
            var dm = session.TimeLogDataManager;
            // The user is given by ID only, as in the time card test.
            var log = new TimeLog { AppUser = new AppUser(3), WorkstationName = "Front", LogOnTime = new DateTime(2030, 1, 1, 8, 0, 0) };
            TimeLog back = Saved(log, l => l.ID, dm.SaveTimeLog, dm.ReadTimeLog, dm.ReadTimeLogs, dm.ReadTimeLogDictionary);

            back.LogOffTime = new DateTime(2030, 1, 1, 12, 0, 0);
            Assert.True(dm.SaveTimeLog(back));
            Assert.Equal(new DateTime(2030, 1, 1, 12, 0, 0), dm.ReadTimeLog(log.ID).LogOffTime);
            Deleted(back, dm.SaveTimeLog, "TimeLog", log.ID);
        }

        [Fact]
        public void SavesTheConfigurationWithItsAppointmentOptions()
        {
            var dm = session.ConfigurationDataManager;
            // Edits the existing configuration row.
            Configuration configuration = dm.ReadConfiguration();

            configuration.SmtpHost = "mail.example.com";
            // The template is given by ID only.
            configuration.LastInvoiceReportTemplate = new ReportTemplate(4);
            Assert.True(dm.SaveConfiguration(configuration));
            // The appointment options are written as XML into their own column, read here with a
            // parameterized raw query.
            Assert.Contains("<AppointmentOptions", (string)db.Scalar("SELECT AppointmentOptionsXML FROM Configuration WHERE ID = @p0", configuration.ID));

            Configuration back = dm.ReadConfiguration();
            Assert.Equal("mail.example.com", back.SmtpHost);
            Assert.Equal(4, back.LastInvoiceReportTemplate.ID);
            // Reading rebuilds the appointment options from that column.
            Assert.NotNull(back.AppointmentOptions);
            Assert.False(back.IsDirty);
        }

        [Fact]
        public void SavesASynchronizationLogWithEntries()
        {
            var definitions = session.DefinitionDataManager;
            var dm = session.SynchronizationLogDataManager;
            // The source type is a seeded definition; its short description is checked after the
            // read.
            var log = new SynchronizationLog { Description = "QuickBooks", CPUIdHash = "abc", ExternalSourceType = definitions.ReadDefinition(Definition.ExternalSourceType.Quickbooks) };
            log.SynchronizationLogEntries.Add(new SynchronizationLogEntry
            {
                SynchronizationEntityType = definitions.ReadDefinition(Definition.SynchronizationEntityType.Customer),
                SynchronizationAction = definitions.ReadDefinition(Definition.SynchronizationAction.CopyLocalToRemote),
                RemoteGuid = "G-1",
            });

            SynchronizationLog back = Saved(log, l => l.ID, dm.SaveSynchronizationLog, dm.ReadSynchronizationLog, dm.ReadSynchronizationLogs, dm.ReadSynchronizationLogDictionary);
            Assert.Equal("QB", back.ExternalSourceType.ShortDescription);
            SynchronizationLogEntry entry = back.SynchronizationLogEntries.Single();
            // EntityType and Action return the enum values behind the stored definitions.
            Assert.Equal(Definition.SynchronizationEntityType.Customer, entry.EntityType);
            Assert.Equal(Definition.SynchronizationAction.CopyLocalToRemote, entry.Action);
            // The search returns the same instance held in the list, not a copy.
            Assert.Same(entry, back.FindEntryFromRemoteKey(entry.SynchronizationEntityType.ID, 0, "G-1"));

            // The exclusion is saved with the log and read back as IsRemoteExcluded.
            entry.ExcludeRemote();
            Assert.True(dm.SaveSynchronizationLog(back));
            Assert.True(dm.ReadSynchronizationLog(log.ID).SynchronizationLogEntries.Single().IsRemoteExcluded);
            Deleted(back, dm.SaveSynchronizationLog, "SynchronizationLog", log.ID, "SynchronizationLogEntry", entry.ID);
        }

        [Fact]
        public void ASynchronizationLogFindsTheNewestOfItsEntries()
        {
            var log = new SynchronizationLog();
            // An empty log returns Sql.MinDate and the zero-filled array as floors.
            Assert.Equal((DateTime)Sql.MinDate, log.FindMaxLocalLastUpdated());
            Assert.Equal(new byte[8], log.FindMaxRemoteDBTimeStamp());
            log.SynchronizationLogEntries.Add(new SynchronizationLogEntry { LocalKey = 1, LocalLastUpdated = new DateTime(2030, 1, 1), RemoteKey = 2 });
            // Each entry sets only one of the two values, so each maximum comes from a different
            // entry.
            log.SynchronizationLogEntries.Add(new SynchronizationLogEntry { RemoteDBTimestamp = new byte[] { 0, 0, 0, 0, 0, 0, 1, 0 } });
            Assert.Equal(new DateTime(2030, 1, 1), log.FindMaxLocalLastUpdated());
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 1, 0 }, log.FindMaxRemoteDBTimeStamp());
            // Finds the entry whose local key is 1.
            Assert.Same(log.SynchronizationLogEntries[0], log.FindEntryFromLocalKey(0, 1));

            SynchronizationLogEntry fresh = log.SynchronizationLogEntries[1];
            // An entry with no keys counts as new on both sides.
            Assert.True(fresh.IsLocalNew && fresh.IsRemoteNew);
            fresh.ExcludeRemote();
            // Excluding the remote side stops the entry from counting as remotely new.
            Assert.False(fresh.IsRemoteNew);
            log.SetToBeSynchronized(true);
            // Both entries are counted, including the one excluded on the remote side.
            Assert.Equal(2, log.ToBeSynchronizedCount);
        }

        [Fact]
        public void SavesAReportTemplate()
        {
            var dm = session.ReportTemplateDataManager;
            var template = new ReportTemplate { Name = "Invoice", TemplateType = session.DefinitionDataManager.ReadDefinition(Definition.TemplateType.Invoice), FileData = new byte[] { 1, 2, 3 } };
            ReportTemplate back = Saved(template, t => t.ID, dm.SaveReportTemplate, dm.ReadReportTemplate, dm.ReadReportTemplates, dm.ReadReportTemplateDictionary);
            Assert.Equal("INV", back.TemplateType.ShortDescription);
            // The file bytes round-trip unchanged.
            Assert.Equal(new byte[] { 1, 2, 3 }, back.FileData);

            back.IsDefault = true;
            Assert.True(dm.SaveReportTemplate(back));
            // The default flag is saved and read back.
            Assert.True(dm.ReadReportTemplate(template.ID).IsDefault);
            Deleted(back, dm.SaveReportTemplate, "ReportTemplate", template.ID);
        }
    }
}
