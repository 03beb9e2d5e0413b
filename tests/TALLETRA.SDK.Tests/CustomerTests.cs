/*
 * Exercises the customer-side data managers through one shared Session against a database fixture.
 * Each entity test saves a new record, reads it back by ID and through the list and dictionary
 * readers, edits it, and saves again. It then sets MarkedForDeletion and saves once more to delete
 * it. The deletion checks expect owned ContactInfo and CustomInfo records to disappear with their
 * owner, and expect the fixture's Logged helper to find each deleted row. The last tests cover
 * computed ages, dirty tracking through owned records, and a failed save that must leave no rows
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 7 to 13: customers, contacts, contact info, custom info, alerts, customer
    /// communications with attachments, and jobs.
    /// </summary>
    public class CustomerTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// xUnit creates one class fixture instance for the whole class, so every test here works
        /// against the same database. Each test therefore uses its own customer codes, which keeps
        /// lookups by code such as ReadCustomer("C7") unambiguous.
        /// </summary>
        private readonly TestDatabase fixture;
        /// <summary>
        /// Taken once from the fixture; every data manager used below is a property of this same
        /// session.
        /// </summary>
        private readonly Session session;

        public CustomerTests(TestDatabase fixture)
        {
            this.fixture = fixture;
            this.session = fixture.Session;
        }

        /// <summary>
        /// Runs a parameterized query that matches a Definition by short description within a named
        /// category. The assertion stops the calling test at once if the lookup yields 0, so a
        /// missing seed definition fails here rather than later inside a save.
        /// </summary>
        private int DefinitionID(string shortDescription, string category)
        {
            int id = Convert.ToInt32(fixture.Scalar("SELECT d.ID FROM Definition d JOIN DefinitionCategory c ON c.ID = d.DefinitionCategoryID WHERE d.ShortDescription = @p0 AND c.Category = @p1", shortDescription, category));
            Assert.NotEqual(0, id);
            return id;
        }

        /// <summary>
        /// Saves a minimal customer whose Name is derived from the code ("C11" gives "Customer
        /// C11") and whose contact last name is the code itself. The save must succeed, so the
        /// returned object carries its new database ID.
        /// </summary>
        private Customer NewCustomer(string code)
        {
            Customer customer = new Customer();
            customer.Code = code;
            customer.Name = "Customer " + code;
            customer.ContactInfo.FirstName = "Ann";
            customer.ContactInfo.LastName = code;
            Assert.True(session.CustomerDataManager.SaveCustomer(customer));
            return customer;
        }

        [Fact]
        public void SavesReadsAndDeletesACustomerWithItsContactAndCustomInfo()
        {
            CustomerDataManager customers = session.CustomerDataManager;
            // Gender is a lookup reference: only the Definition ID is set and later compared, so
            // that definition must already exist in the database.
            int female = DefinitionID("F", "Gender");
            Customer customer = new Customer();
            customer.Code = "C7";
            customer.Name = "Ann Lee";
            customer.Gender = new Definition(female);
            customer.BirthDate = new DateTime(1980, 8, 15);
            customer.CreditLimit = 250.5m;
            // A 3x2 bitmap is enough to show the picture round-trips; only its width is compared
            // after reading.
            customer.Picture = new Bitmap(3, 2);
            customer.ContactInfo.FirstName = "Ann";
            customer.ContactInfo.LastName = "Lee";
            customer.ContactInfo.City = "Oslo";
            customer.CustomInfo.CustomText1 = "vip";
            // One save writes the customer together with its ContactInfo and CustomInfo;
            // afterwards the ID is assigned and IsDirty is cleared on the same object.
            Assert.True(customers.SaveCustomer(customer));
            Assert.NotEqual(0, customer.ID);
            Assert.False(customer.IsDirty);

            Customer read = customers.ReadCustomer(customer.ID);
            Assert.Equal("Ann Lee", read.Name);
            Assert.Equal(female, read.Gender.ID);
            Assert.Equal(new DateTime(1980, 8, 15), read.BirthDate);
            Assert.Equal(250.5m, read.CreditLimit);
            Assert.Equal(3, read.Picture.Width);
            Assert.Equal("Oslo", read.ContactInfo.City);
            Assert.Equal("Oslo", read.Address);
            Assert.Equal("Ann Lee", read.FullName);
            Assert.Equal("vip", read.CustomInfo.CustomText1);
            // DateCreated is compared by date only, since the time of day stored by the save is
            // not known to the test.
            Assert.Equal(DateTime.Today, read.DateCreated.Date);
            Assert.False(read.IsDirty);
            Assert.Equal(customer.ID, customers.ReadCustomer("C7").ID);
            // An unknown code gives back a customer with ID 0 rather than null, and the delete
            // checks below rely on that same not-found convention.
            Assert.Equal(0, customers.ReadCustomer("nobody").ID);
            Assert.Contains(customers.ReadCustomers(), c => c.ID == customer.ID);
            Assert.Equal("C7", customers.ReadCustomerDictionary()[customer.ID].Code);
            // ReadCustomers(DateTime) returns a dictionary keyed by ID. A customer created today
            // must appear when yesterday is passed, and nothing may come back for tomorrow, so the
            // argument acts as a lower date bound across all customers in the shared database.
            Assert.True(customers.ReadCustomers(DateTime.Today.AddDays(-1)).ContainsKey(customer.ID));
            Assert.Empty(customers.ReadCustomers(DateTime.Today.AddDays(1)));

            // Updates go through the same SaveCustomer call, and the changed ContactInfo city must
            // be written along with the customer's own name.
            read.Name = "Ann Berg";
            read.ContactInfo.City = "Bergen";
            Assert.True(customers.SaveCustomer(read));
            read = customers.ReadCustomer(customer.ID);
            Assert.Equal("Ann Berg", read.Name);
            Assert.Equal("Bergen", read.ContactInfo.City);

            // Deletion is requested by flag and carried out by saving. The read object keeps its
            // owned records' IDs after the delete, which lets the following lines check that each
            // of the three rows is gone and logged.
            read.MarkedForDeletion = true;
            Assert.True(customers.SaveCustomer(read));
            Assert.Equal(0, customers.ReadCustomer(customer.ID).ID);
            Assert.Equal(0, session.ContactInfoDataManager.ReadContactInfo(read.ContactInfo.ID).ID);
            Assert.Equal(0, session.CustomInfoDataManager.ReadCustomInfo(read.CustomInfo.ID).ID);
            Assert.True(fixture.Logged("Customer", customer.ID));
            Assert.True(fixture.Logged("ContactInfo", read.ContactInfo.ID));
            Assert.True(fixture.Logged("CustomInfo", read.CustomInfo.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesAContact()
        {
            ContactDataManager contacts = session.ContactDataManager;
            // Contacts follow the same owned ContactInfo and CustomInfo pattern as customers, so
            // deleting a contact must also remove both owned records.
            int employer = DefinitionID("E", "ContactType");
            Contact contact = new Contact();
            contact.Name = "Bob's office";
            contact.ContactType = new Definition(employer);
            contact.ContactInfo.FirstName = "Bob";
            contact.ContactInfo.LastName = "Stone";
            // Setting the box to true here and back to false below checks that the update path
            // writes false rather than skipping it.
            contact.CustomInfo.CustomCheckBox2 = true;
            Assert.True(contacts.SaveContact(contact));

            Contact read = contacts.ReadContact(contact.ID);
            Assert.Equal("Bob's office", read.Name);
            Assert.Equal(employer, read.ContactType.ID);
            Assert.Equal("Stone", read.ContactInfo.LastName);
            Assert.True(read.CustomInfo.CustomCheckBox2);
            Assert.Contains(contacts.ReadContacts(), c => c.ID == contact.ID);
            Assert.True(contacts.ReadContactDictionary().ContainsKey(contact.ID));

            read.CustomInfo.CustomCheckBox2 = false;
            read.Notes = "moved";
            Assert.True(contacts.SaveContact(read));
            read = contacts.ReadContact(contact.ID);
            Assert.False(read.CustomInfo.CustomCheckBox2);
            Assert.Equal("moved", read.Notes);

            read.MarkedForDeletion = true;
            Assert.True(contacts.SaveContact(read));
            Assert.Equal(0, contacts.ReadContact(contact.ID).ID);
            Assert.Equal(0, session.ContactInfoDataManager.ReadContactInfo(read.ContactInfo.ID).ID);
            Assert.Equal(0, session.CustomInfoDataManager.ReadCustomInfo(read.CustomInfo.ID).ID);
            Assert.True(fixture.Logged("Contact", contact.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesContactInfo()
        {
            ContactInfoDataManager infos = session.ContactInfoDataManager;
            int email = DefinitionID("EML", "CommunicationType");
            ContactInfo info = new ContactInfo();
            info.FirstName = "Cy";
            info.LastName = "Moe";
            info.EmailAddress = "cy@example.org";
            info.DoNotBulkEmail = true;
            info.CommunicationType = new Definition(email);
            // A ContactInfo saved on its own, without an owning customer or contact, still gets
            // its own ID and can be read, listed and deleted directly.
            Assert.True(infos.SaveContactInfo(info));

            ContactInfo read = infos.ReadContactInfo(info.ID);
            Assert.Equal("cy@example.org", read.EmailAddress);
            Assert.True(read.DoNotBulkEmail);
            Assert.Equal(email, read.CommunicationType.ID);
            Assert.Contains(infos.ReadContactInfos(), c => c.ID == info.ID);
            Assert.True(infos.ReadContactInfoDictionary().ContainsKey(info.ID));

            read.MobilePhone = "555-0100";
            Assert.True(infos.SaveContactInfo(read));
            Assert.Equal("555-0100", infos.ReadContactInfo(info.ID).MobilePhone);

            read.MarkedForDeletion = true;
            Assert.True(infos.SaveContactInfo(read));
            Assert.Equal(0, infos.ReadContactInfo(info.ID).ID);
            Assert.True(fixture.Logged("ContactInfo", info.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesCustomInfo()
        {
            CustomInfoDataManager infos = session.CustomInfoDataManager;
            CustomInfo info = new CustomInfo();
            info.CustomText10 = "ten";
            // 29 February 2020 is a leap day and must round-trip exactly, while CustomDate1 is
            // never set and is expected back as DateTime.MinValue.
            info.CustomDate3 = new DateTime(2020, 2, 29);
            info.CustomNumber5 = 1.25;
            info.CustomCheckBox1 = true;
            Assert.True(infos.SaveCustomInfo(info));

            CustomInfo read = infos.ReadCustomInfo(info.ID);
            Assert.Equal("ten", read.CustomText10);
            Assert.Equal(new DateTime(2020, 2, 29), read.CustomDate3);
            Assert.Equal(DateTime.MinValue, read.CustomDate1);
            Assert.Equal(1.25, read.CustomNumber5);
            Assert.True(read.CustomCheckBox1);
            Assert.Contains(infos.ReadCustomInfos(), c => c.ID == info.ID);
            Assert.True(infos.ReadCustomInfoDictionary().ContainsKey(info.ID));

            read.CustomNumber5 = 2;
            Assert.True(infos.SaveCustomInfo(read));
            Assert.Equal(2, infos.ReadCustomInfo(info.ID).CustomNumber5);

            read.MarkedForDeletion = true;
            Assert.True(infos.SaveCustomInfo(read));
            Assert.Equal(0, infos.ReadCustomInfo(info.ID).ID);
            Assert.True(fixture.Logged("CustomInfo", info.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesAlertsOfACustomer()
        {
            AlertDataManager alerts = session.AlertDataManager;
            Customer customer = NewCustomer("C11");
            // A second customer with its own alert shows that ReadCustomerAlerts filters by
            // customer: for C11 only the first alert's ID comes back, while ReadAlerts also
            // returns the other customer's alert.
            Customer other = NewCustomer("C11b");
            Alert alert = new Alert();
            alert.Customer = customer;
            alert.Description = "Allergic to latex";
            alert.StartDate = new DateTime(2024, 1, 1);
            Assert.True(alerts.SaveAlert(alert));
            Alert otherAlert = new Alert();
            otherAlert.Customer = other;
            // An alert with nothing but a customer set must also save.
            Assert.True(alerts.SaveAlert(otherAlert));

            Alert read = alerts.ReadAlert(alert.ID);
            Assert.Equal(customer.ID, read.Customer.ID);
            Assert.Equal("Allergic to latex", read.Description);
            // DisplayInAppointment is never assigned, so true is expected as its default after a
            // save and read.
            Assert.True(read.DisplayInAppointment);
            Assert.Equal(new DateTime(2024, 1, 1), read.StartDate);
            Assert.Equal(new[] { alert.ID }, alerts.ReadCustomerAlerts(customer.ID).Select(a => a.ID));
            Assert.Contains(alerts.ReadAlerts(), a => a.ID == otherAlert.ID);
            Assert.True(alerts.ReadAlertDictionary().ContainsKey(alert.ID));

            read.IsActive = false;
            Assert.True(alerts.SaveAlert(read));
            Assert.False(alerts.ReadAlert(alert.ID).IsActive);

            read.MarkedForDeletion = true;
            Assert.True(alerts.SaveAlert(read));
            // After deletion the customer's alert list is empty rather than holding a row with ID
            // 0.
            Assert.Empty(alerts.ReadCustomerAlerts(customer.ID));
            Assert.True(fixture.Logged("Alert", alert.ID));
        }

        [Fact]
        public void SavesReadsAndDeletesCommunicationsWithAttachments()
        {
            CustomerCommunicationDataManager communications = session.CustomerCommunicationDataManager;
            Customer customer = NewCustomer("C12");
            Job job = new Job();
            job.Code = "J12";
            // The job belongs to the same customer, so the communication below can be found both
            // through the customer and through the job.
            job.Customer = customer;
            Assert.True(session.JobDataManager.SaveJob(job));

            CustomerCommunication communication = new CustomerCommunication();
            communication.Customer = customer;
            communication.Job = job;
            communication.CommunicationType = new Definition(DefinitionID("PHN", "CommunicationType"));
            communication.Subject = "Estimate";
            communication.IsInbound = true;
            communication.CustomInfo.CustomText2 = "two";
            // Both attachments are added before the first save, so one SaveCustomerCommunication
            // call must write the parent and both children.
            foreach (string document in new[] { "a.pdf", "b.pdf" })
            {
                CustomerCommunicationAttachment attachment = new CustomerCommunicationAttachment();
                attachment.DocumentLocation = document;
                communication.CustomerCommunicationAttachments.Add(attachment);
            }
            Assert.True(communications.SaveCustomerCommunication(communication));
            // A communication with no customer, job or attachments must also save. Its attachment
            // collection must read back as an empty list, since Assert.Empty would fail on null.
            CustomerCommunication unrelated = new CustomerCommunication();
            Assert.True(communications.SaveCustomerCommunication(unrelated));

            CustomerCommunication read = communications.ReadCustomerCommunication(communication.ID);
            Assert.Equal("Estimate", read.Subject);
            Assert.True(read.IsInbound);
            Assert.Equal("two", read.CustomInfo.CustomText2);
            // The test does not rely on the order in which attachments are read back, hence the
            // OrderBy before comparing.
            Assert.Equal(new[] { "a.pdf", "b.pdf" }, read.CustomerCommunicationAttachments.Select(a => a.DocumentLocation).OrderBy(d => d));
            Assert.Equal(new[] { communication.ID }, communications.ReadCommunicationsByCustomer(customer.ID).Select(c => c.ID));
            List<CustomerCommunication> ofJob = communications.ReadCommunicationsRelatedToJob(job.ID);
            Assert.Equal(new[] { communication.ID }, ofJob.Select(c => c.ID));
            // Communications read through the job carry their attachments as well.
            Assert.Equal(2, ofJob[0].CustomerCommunicationAttachments.Count);
            Assert.Contains(communications.ReadCustomerCommunications(), c => c.ID == unrelated.ID);
            Assert.Empty(communications.ReadCustomerCommunicationDictionary()[unrelated.ID].CustomerCommunicationAttachments);

            // Attachments use the same flag-and-save deletion as their parent. Marking one and
            // saving the communication removes it, and the note edited on the other attachment is
            // written in that same save.
            CustomerCommunicationAttachment dropped = read.CustomerCommunicationAttachments.First(a => a.DocumentLocation == "a.pdf");
            dropped.MarkedForDeletion = true;
            read.CustomerCommunicationAttachments.First(a => a.DocumentLocation == "b.pdf").Notes = "signed";
            read.Subject = "Estimate v2";
            Assert.True(communications.SaveCustomerCommunication(read));
            read = communications.ReadCustomerCommunication(communication.ID);
            Assert.Equal("Estimate v2", read.Subject);
            Assert.Equal("signed", read.CustomerCommunicationAttachments.Single().Notes);
            Assert.True(fixture.Logged("CustomerCommunicationAttachment", dropped.ID));

            // The surviving attachment's ID is captured before the parent is deleted, so its log
            // entry can still be checked afterwards.
            int kept = read.CustomerCommunicationAttachments.Single().ID;
            read.MarkedForDeletion = true;
            Assert.True(communications.SaveCustomerCommunication(read));
            Assert.Equal(0, communications.ReadCustomerCommunication(communication.ID).ID);
            Assert.Empty(communications.ReadCommunicationsByCustomer(customer.ID));
            // The attachment table is counted directly, so no child row may remain for the deleted
            // communication.
            Assert.Equal(0, fixture.Count("CustomerCommunicationAttachment", "CustomerCommunicationID", communication.ID));
            Assert.Equal(0, session.CustomInfoDataManager.ReadCustomInfo(read.CustomInfo.ID).ID);
            Assert.True(fixture.Logged("CustomerCommunication", communication.ID));
            Assert.True(fixture.Logged("CustomerCommunicationAttachment", kept));
        }

        [Fact]
        public void SavesReadsAndDeletesAJob()
        {
            JobDataManager jobs = session.JobDataManager;
            Customer customer = NewCustomer("C13");
            // A JobStatus definition is created by adding it to the category's Definitions list
            // and saving the whole category; that save must assign the new definition its ID.
            DefinitionCategory statuses = session.DefinitionDataManager.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.JobStatus);
            Definition status = new Definition();
            status.Description = "Open";
            statuses.Definitions.Add(status);
            Assert.True(session.DefinitionDataManager.SaveDefinitionCategory(statuses));
            int open = status.ID;
            Assert.NotEqual(0, open);
            Job job = new Job();
            job.Code = "J13";
            job.Description = "Roof";
            job.Customer = customer;
            job.JobStatus = new Definition(open);
            job.CustomInfo.CustomText1 = "north";
            Assert.True(jobs.SaveJob(job));

            Job read = jobs.ReadJob(job.ID);
            Assert.Equal("Roof", read.Description);
            Assert.Equal(customer.ID, read.Customer.ID);
            Assert.Equal(open, read.JobStatus.ID);
            Assert.Equal("north", read.CustomInfo.CustomText1);
            Assert.Contains(jobs.ReadJobs(), j => j.ID == job.ID);
            Assert.True(jobs.ReadJobDictionary().ContainsKey(job.ID));

            read.CustomInfo.CustomText1 = "south";
            // Saving the job must also write the change made to its owned CustomInfo.
            Assert.True(jobs.SaveJob(read));
            Assert.Equal("south", jobs.ReadJob(job.ID).CustomInfo.CustomText1);

            read.MarkedForDeletion = true;
            Assert.True(jobs.SaveJob(read));
            Assert.Equal(0, jobs.ReadJob(job.ID).ID);
            Assert.Equal(0, session.CustomInfoDataManager.ReadCustomInfo(read.CustomInfo.ID).ID);
            Assert.True(fixture.Logged("Job", job.ID));
        }

        [Fact]
        public void CountsAgeAndYearsAsCustomerFromTheAnniversary()
        {
            Customer customer = new Customer();
            // A fresh customer has no birth date set, and its Age is 0.
            Assert.Equal(0, customer.Age);
            customer.BirthDate = DateTime.Today.AddYears(-30);
            Assert.Equal(30, customer.Age);
            // One day short of 30 years gives 29, so Age counts only whole years whose anniversary
            // has already passed.
            customer.BirthDate = DateTime.Today.AddYears(-30).AddDays(1);
            Assert.Equal(29, customer.Age);
            // A birth date in the future gives 0, not a negative age.
            customer.BirthDate = DateTime.Today.AddDays(1);
            Assert.Equal(0, customer.Age);
            // YearsAsCustomer counts the same way from FirstVisit, so five years minus one day
            // gives 4.
            customer.FirstVisit = DateTime.Today.AddYears(-5).AddDays(1);
            Assert.Equal(4, customer.YearsAsCustomer);
        }

        [Fact]
        public void ACustomerIsDirtyWhenItsOwnedRecordsChange()
        {
            CustomerDataManager customers = session.CustomerDataManager;
            // The customer is read back so it starts clean, holding values loaded from the
            // database.
            Customer customer = customers.ReadCustomer(NewCustomer("C7d").ID);
            // Assigning values equal to the current ones, on the customer and on its ContactInfo,
            // must not make anything dirty.
            customer.Name = customer.Name;
            customer.ContactInfo.LastName = "C7d";
            Assert.False(customer.IsDirty);

            // A change in the owned CustomInfo alone makes the customer dirty, and saving the
            // customer writes that change and clears the flag.
            customer.CustomInfo.CustomText3 = "three";
            Assert.True(customer.IsDirty);
            Assert.True(customers.SaveCustomer(customer));
            Assert.False(customer.IsDirty);
            Assert.Equal("three", customers.ReadCustomer(customer.ID).CustomInfo.CustomText3);
        }

        [Fact]
        public void AFailedCustomerSaveKeepsNothing()
        {
            Customer customer = new Customer();
            customer.Name = null;
            customer.ContactInfo.LastName = "Rollback";
            // With a null Name the save fails after its ContactInfo has already been given an ID.
            // Neither that contact row nor a customer with a null name may remain afterwards, so
            // the partial writes are undone.
            Assert.False(session.CustomerDataManager.SaveCustomer(customer));
            Assert.NotEqual(0, customer.ContactInfo.ID);
            Assert.Equal(0, fixture.Count("ContactInfo", "LastName", "Rollback"));
            Assert.Equal(0, Convert.ToInt32(fixture.Scalar("SELECT COUNT(*) FROM Customer WHERE Name IS NULL")));

            // The rolled-back rows' IDs are not handed out again.
            customer.Name = "Retried";
            // The same object, still holding the ContactInfo ID from the failed attempt, must save
            // successfully on retry.
            Assert.True(session.CustomerDataManager.SaveCustomer(customer));
            NewCustomer("C7r");
            // Another customer is saved afterwards, and this customer's contact must still be its
            // own and not the C7r contact.
            Assert.NotEqual("C7r", session.CustomerDataManager.ReadCustomer(customer.ID).ContactInfo.LastName);
        }
    }
}
