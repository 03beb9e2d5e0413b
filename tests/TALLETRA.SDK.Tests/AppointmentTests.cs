/*
 * xUnit tests for the appointment, appointment series and appointment template data managers. They
 * all run against the one TestDatabase fixture and its Session. Helper methods save the providers,
 * resources, customers and items an appointment needs and build appointments that are not yet
 * saved. Each test saves a record, reads it back with different read options, changes or removes
 * children by setting MarkedForDeletion and saving again, then deletes the parent the same way.
 * The fixture's Count and Logged then check which child rows remain and which deletions were
 * recorded. Every test makes its own records with distinct codes, and per-customer, per-provider
 * and per-resource assertions such as Assert.Single depend on that, because the database is shared
 * by every test in the class.
 */
using System;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using Xunit;
using Options = TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo.AppointmentDataManager.ReadOptions;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 37 (appointments), 38 (appointment series) and 39 (appointment templates).
    /// </summary>
    public class AppointmentTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Used only for its Count and Logged checks against the database.
        /// </summary>
        private readonly TestDatabase fixture;
        /// <summary>
        /// The fixture's session, shared by every test in this class; all data managers come from
        /// it.
        /// </summary>
        private readonly Session session;

        /// <summary>
        /// xUnit builds a new instance for each test but passes in the same fixture every time, so
        /// records saved by earlier tests stay in the database.
        /// </summary>
        public AppointmentTests(TestDatabase fixture)
        {
            this.fixture = fixture;
            session = fixture.Session;
        }

        /// <summary>
        /// Saves at once and asserts success, so a failed save stops the test here; later queries
        /// by provider.ID rely on the saved provider having an ID.
        /// </summary>
        private Provider NewProvider(string code)
        {
            Provider provider = new Provider();
            provider.Code = code;
            provider.Name = "Provider " + code;
            Assert.True(session.ProviderDataManager.SaveProvider(provider));
            return provider;
        }

        private Resource NewResource(string code)
        {
            Resource resource = new Resource();
            resource.Code = code;
            resource.Name = "Resource " + code;
            Assert.True(session.ResourceDataManager.SaveResource(resource));
            return resource;
        }

        private Customer NewCustomer(string code)
        {
            Customer customer = new Customer();
            customer.Code = code;
            customer.Name = "Customer " + code;
            Assert.True(session.CustomerDataManager.SaveCustomer(customer));
            return customer;
        }

        /// <summary>
        /// The item type is the NonInventory definition, read from the session's definitions
        /// instead of being built here.
        /// </summary>
        private Item NewItem(string code)
        {
            Item item = new Item();
            item.Code = code;
            item.Description = "Item " + code;
            item.ItemType = session.DefinitionDataManager.ReadDefinition(Definition.ItemType.NonInventory);
            Assert.True(session.ItemDataManager.SaveItem(item));
            return item;
        }

        /// <summary>
        /// Builds the appointment without saving it. The status is read as a Definition object from
        /// the enum value, and the elapsed time is fixed at 45.
        /// </summary>
        private Appointment NewAppointment(Customer customer, DateTime time, Definition.AppointmentStatus status)
        {
            Appointment appointment = new Appointment();
            appointment.Customer = customer;
            appointment.Description = "Check-up";
            appointment.AppointmentStatus = session.DefinitionDataManager.ReadDefinition(status);
            appointment.AppointmentTime = time;
            appointment.ElapsedTime = 45;
            return appointment;
        }

        [Fact]
        public void SavesReadsChangesAndDeletesAnAppointmentWithItsChildren()
        {
            AppointmentDataManager manager = session.AppointmentDataManager;
            // APR1 becomes a direct owner below; APR2 is reached only through the provider group,
            // which owns the appointment.
            Provider provider = NewProvider("APR1"), grouped = NewProvider("APR2");
            ProviderGroup group = new ProviderGroup();
            group.Code = "APG";
            group.Name = "Group";
            ProviderGroupEntry entry = new ProviderGroupEntry();
            entry.Provider = grouped;
            group.ProviderGroupEntries.Add(entry);
            Assert.True(session.ProviderGroupDataManager.SaveProviderGroup(group));
            Resource resource = NewResource("ARS1");
            Customer customer = NewCustomer("ACU1");
            Item item = NewItem("AIT1");
            DateTime time = DateTime.Today.AddDays(2).AddHours(10);

            Appointment appointment = NewAppointment(customer, time, Definition.AppointmentStatus.Scheduled);
            // One owner of each kind: a provider, a provider group and a resource, added in that
            // order.
            AppointmentOwner byProvider = new AppointmentOwner(), byGroup = new AppointmentOwner(), byResource = new AppointmentOwner();
            byProvider.Provider = provider;
            byGroup.ProviderGroup = group;
            byResource.Resource = resource;
            appointment.AppointmentOwners.AddRange(new[] { byProvider, byGroup, byResource });
            AppointmentAttendee attendee = new AppointmentAttendee();
            attendee.Customer = customer;
            appointment.AppointmentAttendees.Add(attendee);
            AppointmentItem line = new AppointmentItem();
            line.Item = item;
            line.Quantity = 2;
            line.UnitPrice = 12.50m;
            appointment.AppointmentItems.Add(line);
            AppointmentReminder reminder = new AppointmentReminder();
            reminder.Provider = provider;
            reminder.ReminderMinutes = 15;
            appointment.AppointmentReminders.Add(reminder);
            appointment.CustomInfo.CustomText1 = "Bring notes";
            // The second argument is false; the series test passes true to take an appointment out
            // of its series.
            Assert.True(manager.SaveAppointment(appointment, false));
            Assert.NotEqual(0, appointment.ID);

            Appointment read = manager.ReadAppointment(appointment.ID, Options.ReadAllChildren);
            Assert.Equal("Check-up", read.Description);
            Assert.Equal(time, read.AppointmentTime);
            // SC is the short description the Scheduled status reads back with.
            Assert.Equal("SC", read.AppointmentStatus.ShortDescription);
            Assert.Equal("Customer ACU1", read.Customer.Name);
            Assert.Equal("Bring notes", read.CustomInfo.CustomText1);
            Assert.Equal(3, read.AppointmentOwners.Count);
            // Of the three owners, the provider owner gives PrimaryProvider and the resource owner
            // gives PrimaryResource; the group's member APR2 does not become primary.
            Assert.Equal("APR1", read.PrimaryProvider.Code);
            Assert.Equal("ARS1", read.PrimaryResource.Code);
            Assert.Equal("Customer ACU1", read.AppointmentAttendees[0].Customer.Name);
            // With one line, ItemCodes is just that item's code, and the total is quantity times
            // unit price: 2 × 12.50 = 25.
            Assert.Equal("AIT1", read.ItemCodes);
            Assert.Equal(25m, read.TotalItemPrice);
            Assert.Equal(15, read.AppointmentReminders[0].ReminderMinutes);
            Assert.Equal("APR1", read.AppointmentReminders[0].Provider.Code);
            // A freshly read appointment starts out not dirty.
            Assert.False(read.IsDirty);

            // Only the item lines are loaded with this option: owners come back empty, and each
            // line's Item has its ID but not its code.
            Appointment bare = manager.ReadAppointment(appointment.ID, Options.ReadAppointmentItemCollection);
            Assert.Empty(bare.AppointmentOwners);
            Assert.Equal(item.ID, bare.AppointmentItems[0].Item.ID);
            Assert.Equal("", bare.AppointmentItems[0].Item.Code);

            Assert.Contains(manager.ReadAppointments(Options.ReadNoChildren), a => a.ID == appointment.ID);
            Assert.True(manager.ReadAppointmentDictionary(Options.ReadNoChildren).ContainsKey(appointment.ID));
            // The date is not compared with AppointmentTime as a bound either way. Yesterday keeps
            // the appointment, but one hour from now drops it, although the appointment is two
            // days ahead.
            Assert.True(manager.ReadAppointments(Definition.AppointmentStatus.Scheduled, DateTime.Today.AddDays(-1), Options.ReadNoChildren).ContainsKey(appointment.ID));
            Assert.False(manager.ReadAppointments(Definition.AppointmentStatus.Complete, DateTime.Today.AddDays(-1), Options.ReadNoChildren).ContainsKey(appointment.ID));
            Assert.False(manager.ReadAppointments(Definition.AppointmentStatus.Scheduled, DateTime.Now.AddHours(1), Options.ReadNoChildren).ContainsKey(appointment.ID));

            // The end date counts as a whole day; a provider in an owning group finds it too.
            Assert.Single(manager.ReadAppointmentsByProvider(provider.ID, DateTime.Today, time.Date, Options.ReadNoChildren));
            Assert.Single(manager.ReadAppointmentsByProvider(grouped.ID, DateTime.Today, time.Date, Options.ReadNoChildren));
            // Ending the range on the day before the appointment's date leaves it out, while
            // ending on its date (at midnight) still finds the 10:00 appointment.
            Assert.Empty(manager.ReadAppointmentsByProvider(provider.ID, DateTime.Today, time.Date.AddDays(-1), Options.ReadNoChildren));
            Assert.Single(manager.ReadAppointmentsByResource(resource.ID, time.Date, time.Date, Options.ReadNoChildren));
            // A range that starts the day after the appointment misses it.
            Assert.Empty(manager.ReadAppointmentsByResource(resource.ID, time.Date.AddDays(1), time.Date.AddDays(3), Options.ReadNoChildren));
            Assert.Single(manager.ReadAppointmentsByCustomer(customer.ID, Options.ReadNoChildren));
            Assert.Equal(appointment.ID, manager.ReadNextScheduledAppointment(customer.ID, DateTime.Now, Options.ReadNoChildren).ID);

            read.Description = "Follow-up";
            // Children are removed by marking them and saving the parent. Owner index 2 is the
            // resource owner, as owners read back in the order added; the empty resource query
            // below depends on that.
            read.AppointmentItems[0].MarkedForDeletion = true;
            read.AppointmentOwners[2].MarkedForDeletion = true;
            Assert.True(manager.SaveAppointment(read, false));
            Appointment changed = manager.ReadAppointment(appointment.ID, Options.ReadAllChildren);
            Assert.Equal("Follow-up", changed.Description);
            Assert.Empty(changed.AppointmentItems);
            Assert.Equal(2, changed.AppointmentOwners.Count);
            // The deleted item line's ID is recorded in the fixture's deletion log.
            Assert.True(fixture.Logged("AppointmentItem", line.ID));
            Assert.Empty(manager.ReadAppointmentsByResource(resource.ID, time.Date, time.Date, Options.ReadNoChildren));

            // Deleting the parent removes its owner, attendee and reminder rows. Reading a missing
            // ID gives an appointment with ID 0, not null.
            changed.MarkedForDeletion = true;
            Assert.True(manager.SaveAppointment(changed, false));
            Assert.Equal(0, manager.ReadAppointment(appointment.ID, Options.ReadNoChildren).ID);
            Assert.Equal(0, fixture.Count("AppointmentOwner", "AppointmentID", appointment.ID));
            Assert.Equal(0, fixture.Count("AppointmentAttendee", "AppointmentID", appointment.ID));
            Assert.Equal(0, fixture.Count("AppointmentReminder", "AppointmentID", appointment.ID));
            Assert.True(fixture.Logged("Appointment", appointment.ID));
            Assert.True(fixture.Logged("AppointmentOwner", byProvider.ID));
            // The appointment's CustomInfo record is deleted and logged with it.
            Assert.True(fixture.Logged("CustomInfo", appointment.CustomInfo.ID));
        }

        [Fact]
        public void NextScheduledAppointmentIsTheEarliestScheduledOneAfterTheTime()
        {
            AppointmentDataManager manager = session.AppointmentDataManager;
            Customer customer = NewCustomer("ACU2");
            DateTime time = DateTime.Today.AddDays(5).AddHours(9);
            Appointment later = NewAppointment(customer, time.AddDays(1), Definition.AppointmentStatus.Scheduled);
            Appointment tentative = NewAppointment(customer, time.AddHours(-1), Definition.AppointmentStatus.Tentative);
            Appointment next = NewAppointment(customer, time, Definition.AppointmentStatus.Scheduled);
            // They are saved in an order that differs from their times, so the IDs do not follow
            // time order and the result must be chosen by AppointmentTime.
            foreach (Appointment appointment in new[] { later, tentative, next })
            {
                Assert.True(manager.SaveAppointment(appointment, false));
            }

            // From now, the tentative one an hour earlier is skipped because it is not Scheduled,
            // so next is returned.
            Assert.Equal(next.ID, manager.ReadNextScheduledAppointment(customer.ID, DateTime.Now, Options.ReadNoChildren).ID);
            // The comparison is strict. From exactly next's time, next itself is excluded and
            // later is returned.
            Assert.Equal(later.ID, manager.ReadNextScheduledAppointment(customer.ID, time, Options.ReadNoChildren).ID);
            // From later's exact time nothing qualifies, and an empty appointment with ID 0 comes
            // back.
            Assert.Equal(0, manager.ReadNextScheduledAppointment(customer.ID, time.AddDays(1), Options.ReadNoChildren).ID);
        }

        [Fact]
        public void AnItemLineWithNoItemIsNotSavedAndDeletedLinesLeaveTheTotal()
        {
            Customer customer = NewCustomer("ACU3");
            Appointment appointment = NewAppointment(customer, DateTime.Today.AddDays(1), Definition.AppointmentStatus.Scheduled);
            AppointmentItem kept = new AppointmentItem(), empty = new AppointmentItem(), dropped = new AppointmentItem();
            kept.Item = NewItem("AIT3");
            kept.Quantity = 2.5;
            kept.UnitPrice = 4m;
            dropped.Item = kept.Item;
            dropped.UnitPrice = 7m;
            dropped.MarkedForDeletion = true;
            appointment.AppointmentItems.AddRange(new[] { kept, empty, dropped });
            // Only kept counts in the expected total: 2.5 × 4 = 10. The empty line has no item,
            // and the test expects the dropped line, marked for deletion, to add nothing.
            Assert.Equal(10m, appointment.TotalItemPrice);

            Assert.True(session.AppointmentDataManager.SaveAppointment(appointment, false));
            // Saving marks the line with no item for deletion and does not give it an ID.
            Assert.True(empty.MarkedForDeletion);
            Assert.Equal(0, empty.ID);
            // Only kept is stored; neither the empty line nor the line already marked for deletion
            // was inserted.
            Assert.Equal(1, fixture.Count("AppointmentItem", "AppointmentID", appointment.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesASeriesAndAnAppointmentLeavesIt()
        {
            AppointmentSeriesDataManager manager = session.AppointmentSeriesDataManager;
            Customer customer = NewCustomer("ACU4");
            AppointmentSeries series = new AppointmentSeries();
            series.Notes = "Weekly";
            DateTime time = DateTime.Today.AddDays(7).AddHours(8);
            Appointment first = NewAppointment(customer, time, Definition.AppointmentStatus.Scheduled);
            Appointment second = NewAppointment(customer, time.AddDays(7), Definition.AppointmentStatus.Scheduled);
            series.Appointments.Add(first);
            series.Appointments.Add(second);
            // Saving the series saves its appointments too and sets their AppointmentSeriesID to
            // the new series ID.
            Assert.True(manager.SaveAppointmentSeries(series));
            Assert.NotEqual(0, series.ID);
            Assert.Equal(series.ID, second.AppointmentSeriesID);

            AppointmentSeries read = manager.ReadAppointmentSeries(series.ID);
            Assert.Equal("Weekly", read.Notes);
            Assert.Equal(2, read.Appointments.Count);
            // Every series read in the list comes with its appointments loaded.
            Assert.Contains(manager.ReadAppointmentSerieses(), s => s.ID == series.ID && s.Appointments.Count == 2);
            Assert.True(manager.ReadAppointmentSeriesDictionary().ContainsKey(series.ID));

            Appointment leaving = session.AppointmentDataManager.ReadAppointment(first.ID, Options.ReadNoChildren);
            // Passing true takes the appointment out of its series: its AppointmentSeriesID
            // becomes 0, and the series then holds only second.
            Assert.True(session.AppointmentDataManager.SaveAppointment(leaving, true));
            Assert.Equal(0, session.AppointmentDataManager.ReadAppointment(first.ID, Options.ReadNoChildren).AppointmentSeriesID);
            read = manager.ReadAppointmentSeries(series.ID);
            Assert.Equal(second.ID, read.Appointments[0].ID);
            Assert.Null(read.FindAppointment(first.ID));

            read.Notes = "Fortnightly";
            Assert.True(manager.SaveAppointmentSeries(read));
            Assert.Equal("Fortnightly", manager.ReadAppointmentSeries(series.ID).Notes);

            // Deleting the series also deletes the appointments still in it (second), while first,
            // which left the series, survives.
            read.MarkedForDeletion = true;
            Assert.True(manager.SaveAppointmentSeries(read));
            Assert.Equal(0, manager.ReadAppointmentSeries(series.ID).ID);
            Assert.Equal(0, session.AppointmentDataManager.ReadAppointment(second.ID, Options.ReadNoChildren).ID);
            Assert.Equal(first.ID, session.AppointmentDataManager.ReadAppointment(first.ID, Options.ReadNoChildren).ID);
            Assert.True(fixture.Logged("AppointmentSeries", series.ID));
            Assert.True(fixture.Logged("Appointment", second.ID));
        }

        [Fact]
        public void SavesReadsChangesAndDeletesATemplateWithItemsOwnersAndAttendees()
        {
            AppointmentTemplateDataManager manager = session.AppointmentTemplateDataManager;
            Provider provider = NewProvider("ATP1");
            Customer customer = NewCustomer("ATC1");
            AppointmentTemplate template = new AppointmentTemplate();
            template.Description = "Consultation";
            // Read back below as short description TN.
            template.AppointmentStatus = session.DefinitionDataManager.ReadDefinition(Definition.AppointmentStatus.Tentative);
            template.ElapsedTime = 30;
            AppointmentTemplateItem line = new AppointmentTemplateItem();
            line.Item = NewItem("ATI1");
            line.Quantity = 3;
            line.UnitPrice = 5m;
            template.AppointmentTemplateItems.Add(line);
            AppointmentTemplateOwner owner = new AppointmentTemplateOwner();
            owner.Provider = provider;
            template.AppointmentTemplateOwners.Add(owner);
            AppointmentTemplateAttendee attendee = new AppointmentTemplateAttendee();
            attendee.Customer = customer;
            template.AppointmentTemplateAttendees.Add(attendee);
            Assert.True(manager.SaveAppointmentTemplate(template));
            Assert.NotEqual(0, template.ID);

            AppointmentTemplate read = manager.ReadAppointmentTemplate(template.ID);
            Assert.Equal("Consultation", read.Description);
            Assert.Equal("TN", read.AppointmentStatus.ShortDescription);
            Assert.Equal("ATI1", read.ItemCodes);
            // 3 × 5 = 15. ProviderNames is the owning provider's name, and FindProviderOwner
            // returns that same owner instance, not a copy.
            Assert.Equal(15m, read.TotalItemPrice);
            Assert.Equal("Provider ATP1", read.ProviderNames);
            Assert.Same(read.AppointmentTemplateOwners[0], read.FindProviderOwner(provider.ID));
            Assert.Equal("Customer ATC1", read.AppointmentTemplateAttendees[0].Customer.Name);
            Assert.False(read.IsDirty);
            // The list read loads each template's item lines.
            Assert.Contains(manager.ReadAppointmentTemplateList(), t => t.ID == template.ID && t.AppointmentTemplateItems.Count == 1);

            read.Description = "Long consultation";
            // The attendee is removed by marking it and saving the template; its ID is then
            // expected in the deletion log.
            read.AppointmentTemplateAttendees[0].MarkedForDeletion = true;
            Assert.True(manager.SaveAppointmentTemplate(read));
            AppointmentTemplate changed = manager.ReadAppointmentTemplate(template.ID);
            Assert.Equal("Long consultation", changed.Description);
            Assert.Empty(changed.AppointmentTemplateAttendees);
            Assert.True(fixture.Logged("AppointmentTemplateAttendee", attendee.ID));

            changed.MarkedForDeletion = true;
            // Deleting the template removes its item and owner rows, and a read of the deleted ID
            // gives a template with ID 0.
            Assert.True(manager.SaveAppointmentTemplate(changed));
            Assert.Equal(0, manager.ReadAppointmentTemplate(template.ID).ID);
            Assert.Equal(0, fixture.Count("AppointmentTemplateItem", "AppointmentTemplateID", template.ID));
            Assert.Equal(0, fixture.Count("AppointmentTemplateOwner", "AppointmentTemplateID", template.ID));
            Assert.True(fixture.Logged("AppointmentTemplate", template.ID));
        }
    }
}
