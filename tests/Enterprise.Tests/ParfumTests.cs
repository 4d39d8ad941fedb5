/*
 * Checks the perfume extension of the sample configuration against a running shell. It covers the
 * brands reference book, the entity managers that map PM identifiers to local row IDs, and the row
 * component that reads pack, concentration and volume from goods names. Each test opens its own
 * ShellRun and checks results through the app's APIs and directly in demo.db through Scalar and
 * GoodsSpec. AddGoods must insert the rows before DetectInGoodsBrowser opens the goods table,
 * selects them and clicks the component's menu item. The last test starts from a changed copy of
 * the configuration in the temp folder and deletes it afterwards.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GingerCore;
using PMLibCore;
using PMLibCore.Models;
using WeldaRel;
using Xunit;

namespace Enterprise.Tests
{
    public class ParfumTests
    {
        /// <summary>
        /// IDs of the configuration objects the tests look up. The last test rewrites the service's
        /// pack entity setting against these same entity IDs, so they must match the sample
        /// configuration.
        /// </summary>
        private const int BrandsBookID = 700;
        private const int BrandEntityID = 700;
        private const int PackEntityID = 703;
        /// <summary>
        /// The same ID serves CreateComponent and ExecuteComponentOnDataRows, so both the UI path
        /// and the direct path run one component.
        /// </summary>
        private const int DetectComponentID = 700;

        /// <summary>
        /// Opens a fresh connection to the run's demo.db for each query, so assertions read the
        /// database rather than the app's in-memory tables. ExecuteScalar gives the first column of
        /// the first row, or null when nothing matches. SQLite integers come back as long, which is
        /// why counts and IDs are compared with 0L and 1301L.
        /// </summary>
        private static object Scalar(ShellRun run, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db")))
            {
                connection.Open();
                return new SQLiteCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Precondition: a Goods row with this name must exist, because the result of Read is not
        /// looked at before GetValue.
        /// </summary>
        private static string GoodsSpec(ShellRun run, string name)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db")))
            {
                connection.Open();
                var command = new SQLiteCommand("SELECT PackID, ProductTypeID, Volume FROM Goods WHERE Name = @Name", connection);
                command.Parameters.AddWithValue("@Name", name);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    // Joins PackID, ProductTypeID and Volume with '/' using the invariant culture,
                    // so a volume stored as 7.5 reads "7.5" on any locale. DBNull converts to an
                    // empty string, so a row with none of the three set gives "//", and one with
                    // only pack 3 and volume 10 gives "3//10".
                    return string.Join("/", Enumerable.Range(0, 3).Select(i => System.Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }

        /// <summary>
        /// The fixed unit, price and VAT rate come first; namesAndValues then adds (field name,
        /// value) pairs taken two at a time. An odd-length array throws at i + 1. The row goes
        /// through data controller 1, the same controller ID that DetectInGoodsBrowser finds the
        /// browser by.
        /// </summary>
        private static void AddGoods(ShellRun run, string name, params object[] namesAndValues)
        {
            var context = new GingerContext("Name", name) { ["Unit"] = "шт", ["Price"] = 1000m, ["VatRate"] = 22 };
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                context.Add((string)namesAndValues[i], namesAndValues[i + 1]);
            }
            // Asserting the result stops the test at a failed insert instead of at a later lookup
            // of the missing row.
            Assert.True(((IDataTableController)run.App.GetDataController(1, null, null, true)).Add(context));
        }

        /// <summary>
        /// As the user: opens "Справочники → Товары", selects the goods of these names and runs the
        /// goods table's menu item of the PM component.
        /// </summary>
        private static TableControllerBrowser DetectInGoodsBrowser(ShellRun run, params string[] names)
        {
            // Pumping messages after the menu call lets the browser appear among the run's
            // controls before Find looks for it.
            run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(5));
            Application.DoEvents();
            TableControllerBrowser browser = run.Find<TableControllerBrowser>(b => b.TableControllerID == 1);
            GridViewBase gridView = ShellRun.All<GridViewBase>(browser).First();
            DataGridView grid = ShellRun.All<DataGridView>(gridView).First();
            grid.ClearSelection();
            // Each row's selection is set from the data view at the same index, so this relies on
            // grid rows and data view rows being in the same order. Rows whose Name is not in
            // names are explicitly deselected.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                grid.Rows[i].Selected = names.Contains((string)gridView.GetDataView()[i]["Name"]);
            }
            // Single requires exactly one context-menu item with this caption, so a missing or
            // doubled item fails the test here.
            grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Определить упаковку, тип и объём").PerformClick();
            // Gives the click's queued UI work a chance to run before the caller reads the
            // database.
            Application.DoEvents();
            return browser;
        }

        [Fact]
        public void BrandsReferenceBookListsAndFindsBrands()
        {
            using (var run = new ShellRun())
            {
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(701));
                Application.DoEvents();
                // The list opened from menu item 701 shows five entries, the same five display
                // values checked through the book below.
                Assert.Equal(5, run.Find<ReferenceBookListView>().VirtualListSize);

                IReferenceBook book = run.App.GetReferenceBook(BrandsBookID);
                Assert.Equal(new[] { "Chanel", "Dior", "Giorgio Armani", "Guerlain", "Lancome" }, Enumerable.Range(0, book.Count).Select(i => book[i].DisplayValue));
                // FindIndex matches a whole display value regardless of case by default, so the
                // upper-cased name still finds index 1. Substrings match only with contains: true
                // (index 2), and a mere prefix returns -1.
                int dior = book.FindIndex("DIOR");
                Assert.Equal(1, dior);
                Assert.Equal(2, book.FindIndex("armani", contains: true));
                Assert.Equal(-1, book.FindIndex("Dio"));
                Assert.True(book.KeyValueToDisplayName(book[dior].KeyValue, out string name));
                Assert.Equal("Dior", name);
                // The book's KeyValue is the local PMBrands.ID, not the PM identifier.
                Assert.Equal(Scalar(run, "SELECT ID FROM PMBrands WHERE Name = 'Dior'"), book[dior].KeyValue);
                Assert.Equal("https://pricemaster.example/brands/1042", book[dior].GetPropertyValue("link"));
                // The book must hand out the very instance the app holds for the brand entity, not
                // a copy.
                Assert.Same(run.App.GetEntityManager(BrandEntityID), ((BrandsPMReferenceBook)book).GetEntityManager());
                ((BrandsPMReferenceBook)book).Filter.QuickFilter(new[] { "gi" });
                Assert.Equal(new[] { "Giorgio Armani" }, Enumerable.Range(0, book.Count).Select(i => book[i].DisplayValue));
            }
        }

        [Fact]
        public void EntityManagersMapPMIDsToLocalIDsAndFollowAppendsUpdatesAndDeletes()
        {
            using (var run = new ShellRun())
            {
                var service = (ParfumService)run.App.GetService(typeof(ParfumService));
                var brands = (ParfumBrandCommandsEntity)run.App.GetEntityManager(BrandEntityID);
                // In the demo data, PM brand 1042 maps to local ID 3, and the entity display text
                // for that local ID is the brand's name.
                Assert.Equal(3, service.GetLocalID(PriceMasterItemType.brand, 1042));
                Assert.Equal("Dior", run.App.GetEntityDisplayText(BrandEntityID, 3, false));

                var kilian = new BrandPM { PMID = 1300, name = "Kilian" };
                // Append writes the row and fills the object's ID with the new local ID. The
                // service's PM-to-local lookup follows at once, with no reload.
                brands.Append(kilian);
                Assert.Equal(Scalar(run, "SELECT ID FROM PMBrands WHERE PMID = 1300"), kilian.ID);
                Assert.Equal(kilian.ID, service.GetLocalID(PriceMasterItemType.brand, 1300));
                // After changing the PM ID, Update moves the mapping: the old PM ID now yields -1,
                // and the new one yields the same local ID.
                kilian.PMID = 1301;
                brands.Update(kilian);
                Assert.Equal(-1, service.GetLocalID(PriceMasterItemType.brand, 1300));
                Assert.Equal(kilian.ID, service.GetLocalID(PriceMasterItemType.brand, 1301));
                Assert.Equal(1301L, Scalar(run, "SELECT PMID FROM PMBrands WHERE Name = 'Kilian'"));
                // Delete removes both the row and the mapping, so Exist, GetLocalID and the table
                // count all report it gone.
                brands.Delete(kilian);
                Assert.False(brands.Exist(kilian.ID));
                Assert.Equal(-1, service.GetLocalID(PriceMasterItemType.brand, 1301));
                Assert.Equal(0L, Scalar(run, "SELECT COUNT(*) FROM PMBrands WHERE Name = 'Kilian'"));

                // The pack manager returns success flags from Update and Delete, which the brand
                // manager's calls above do not, so these are asserted as well.
                var packs = (ParfumPackTableEntity)run.App.GetEntityManager(PackEntityID);
                var decant = new PackPM { PMID = 24, name = "Отливант", shortName = "decant" };
                packs.Append(decant);
                Assert.Equal(Scalar(run, "SELECT ID FROM PMPacks WHERE PMID = 24"), decant.ID);
                Assert.Equal(decant.ID, service.GetLocalID(PriceMasterItemType.pack, 24));
                decant.name = "Распив";
                Assert.True(packs.Update(decant));
                Assert.Equal("Распив", Scalar(run, "SELECT Name FROM PMPacks WHERE PMID = 24"));
                Assert.True(packs.Delete(decant));
                Assert.Equal(-1, service.GetLocalID(PriceMasterItemType.pack, 24));
                Assert.Equal(0L, Scalar(run, "SELECT COUNT(*) FROM PMPacks WHERE PMID = 24"));
            }
        }

        [Fact]
        public void RowComponentSetsPackTypeAndVolumeOfSelectedGoodsFromTheirNames()
        {
            using (var run = new ShellRun())
            {
                // The third row is added but never selected, to show that rows outside the
                // selection keep their empty spec.
                AddGoods(run, "Dior Sauvage EDT 100 ml tester");
                AddGoods(run, "Lancome Idole Парфюмерная вода 7,5 мл миниатюра");
                AddGoods(run, "Chanel Chance EDP 50 ml");

                TableControllerBrowser browser = DetectInGoodsBrowser(run, "Dior Sauvage EDT 100 ml tester", "Lancome Idole Парфюмерная вода 7,5 мл миниатюра");

                // Expected IDs are read from the lookup tables rather than written into the test,
                // so they hold whatever IDs the demo data gives.
                string tester = Scalar(run, "SELECT ID FROM PMPacks WHERE Name = 'Тестер'").ToString();
                string mini = Scalar(run, "SELECT ID FROM PMPacks WHERE Name = 'Миниатюра'").ToString();
                string edt = Scalar(run, "SELECT ID FROM PMConcentrations WHERE ShortName = 'EDT'").ToString();
                string edp = Scalar(run, "SELECT ID FROM PMConcentrations WHERE ShortName = 'EDP'").ToString();
                // Worked case: "100 ml tester" gives the tester pack, EDT and volume 100. The
                // Russian name gives the miniature pack, the concentration the Russian words map
                // to (EDP), and "7,5" with a decimal comma stored as 7.5.
                Assert.Equal(tester + "/" + edt + "/100", GoodsSpec(run, "Dior Sauvage EDT 100 ml tester"));
                Assert.Equal(mini + "/" + edp + "/7.5", GoodsSpec(run, "Lancome Idole Парфюмерная вода 7,5 мл миниатюра"));
                Assert.Equal("//", GoodsSpec(run, "Chanel Chance EDP 50 ml"));
                // The browser's in-memory table has to show the new volume too, not only the
                // database.
                DataRow shown = browser.TableController.Table.Select("Name = 'Dior Sauvage EDT 100 ml tester'").Single();
                Assert.Equal(100m, System.Convert.ToDecimal(shown["Volume"]));
            }
        }

        [Fact]
        public void NameThatCannotBeReadLeavesTheRowAsItWasAndSaysSo()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<MessageEventArgs>();
                run.App.MessageOccured += (s, e) => messages.Add(e);
                // Pack 3 and volume 10 are preset so that any overwrite or clearing by the
                // component would show in the spec.
                AddGoods(run, "Подарочная карта", "PackID", 3, "Volume", 10);

                DetectInGoodsBrowser(run, "Подарочная карта");

                // "3//10" means the unreadable name left both preset fields as they were and set
                // no concentration.
                Assert.Equal("3//10", GoodsSpec(run, "Подарочная карта"));
                Assert.Contains(messages, m => m.Level == MessageLevel.Warning && m.Message.Contains("'Подарочная карта'") && m.Message.Contains("не изменена"));
            }
        }

        [Fact]
        public void DetectionUsesTheCachesAsChangedAndTheLongestMatchingName()
        {
            using (var run = new ShellRun())
            {
                // Manager 702 is cast to the concentration entity; appending through it after
                // start-up must reach the component's lookup without a restart.
                var concs = (ParfumConcentreeCommandsEntity)run.App.GetEntityManager(702);
                var extrait = new ConcPM { PMID = 15, name = "Parfum Extrait" };
                concs.Append(extrait);
                AddGoods(run, "Chanel Coco Parfum Extrait 15 ml");
                AddGoods(run, "Guerlain Shalimar Parfum 7,5ml");
                var goods = (IDataTableController)run.App.GetDataController(1, null, null, true);

                // Runs the component directly on the rows matched by LIKE, with no browser or menu
                // involved; the call must report success.
                Assert.True(run.App.ExecuteComponentOnDataRows(DetectComponentID, goods, goods.Table.Select("Name LIKE '%Parfum%'")));

                string parfum = Scalar(run, "SELECT ID FROM PMConcentrations WHERE ShortName = 'Parfum'").ToString();
                // The first name contains both the new "Parfum Extrait" and "Parfum", and the
                // longer one wins. The second has only "Parfum", so it gets that concentration.
                // Neither name has a pack word, so PackID stays empty, and "7,5ml" with no space
                // still reads 7.5.
                Assert.Equal("/" + extrait.ID + "/15", GoodsSpec(run, "Chanel Coco Parfum Extrait 15 ml"));
                Assert.Equal("/" + parfum + "/7.5", GoodsSpec(run, "Guerlain Shalimar Parfum 7,5ml"));
            }
        }

        [Fact]
        public void WithoutAServiceOfRightCachesTheComponentAndTheBrandsBookAreRefused()
        {
            // A unique file name in the temp folder, so runs do not overwrite each other's
            // configuration.
            string config = Path.Combine(Path.GetTempPath(), "parfum-" + System.Guid.NewGuid().ToString("N") + ".xml");
            XDocument document = XDocument.Load(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
            XElement service = document.Root.Elements("Services").Single(e => (string)e.Element("ID") == "700");
            // Points the pack entity setting of service 700 at entity 702, the concentration
            // manager. The start-up check rejects that entity as a pack cache, as the startup item
            // asserted below shows.
            service.Element("ServiceProperties").Value = service.Element("ServiceProperties").Value.Replace("PackEntityID=703", "PackEntityID=702");
            document.Save(config);
            try
            {
                using (var run = new ShellRun(config))
                {
                    var messages = new List<MessageEventArgs>();
                    run.App.MessageOccured += (s, e) => messages.Add(e);
                    // The service is not running, so the component and the brands book that depend
                    // on it also come back null.
                    Assert.Null(run.App.GetService(typeof(ParfumService)));
                    Assert.Null(run.App.CreateComponent(DetectComponentID));
                    Assert.Null(run.App.GetReferenceBook(BrandsBookID));
                    // The count of two is exact, so one report too many or too few fails the test.
                    Assert.Equal(2, messages.Count(m => m.Message.Contains("Не найден запущенный сервис парфюмерии")));
                    Assert.Contains(run.App.GetStartupItems(), i => i.Message == "Сервис парфюмерии PM: Сущность 'Концентрации PM' не является кешем PM типа pack");
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary configuration never stays
                // behind.
                File.Delete(config);
            }
        }
    }
}
