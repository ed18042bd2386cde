/*
 * Checks the full-text index that a Storage keeps. Two text files are written under a throwaway
 * storage root and indexed, then searched by keyword, indexed again after a change, and removed
 * from the index. Searches return document item numbers.
 */
using System.Collections.Generic;
using System.IO;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class FullTextTests
    {
        [Fact]
        public void TextDocumentsAreIndexedSearchedUpdatedAndDeleted()
        {
            // A unique folder under the temp path, deleted together with everything beneath it in
            // the finally block.
            string root = Path.Combine(Path.GetTempPath(), TestDb.Unique("fts")) + "/";
            try
            {
                DBSource dbs = TestDb.LoginAdmin();
                Storage storage = new Storage { O_storname = TestDb.Unique("st"), O_node = "127.0.0.1", O_path = root, O_protocol = "" };
                storage.dBSource = dbs;
                storage.StatusNew = true;
                Assert.True(storage.Write());
                Project parent = dbs.NewProject();
                parent.Storage = storage;
                // The project is created under a parent that uses the new storage, so the
                // documents' FullPathFile lies inside root.
                Project project = parent.NewProject(TestDb.Unique("p"), "");
                Doc pump = project.NewDoc("pump.txt", TestDb.Unique("d"), "");
                Doc valve = project.NewDoc("valve.txt", TestDb.Unique("d"), "");
                // Only pump's folder is created; valve sits in the same project folder, and
                // WriteAllText does not create directories.
                Directory.CreateDirectory(Path.GetDirectoryName(pump.FullPathFile));
                File.WriteAllText(pump.FullPathFile, "centrifugal pump casing");
                File.WriteAllText(valve.FullPathFile, "gate valve casing");
                storage.FullSearchAddFile(pump, pump.FullPathFile);
                storage.FullSearchAddFile(valve, valve.FullPathFile);

                Assert.Equal(new List<int> { pump.O_itemno }, storage.SearchFileByKeyWord("centrifugal"));
                // casing occurs in both files, so both item numbers come back.
                Assert.Equal(2, storage.SearchFileByKeyWord("casing").Count);

                File.WriteAllText(pump.FullPathFile, "pump casing");
                // The update replaces the indexed text: centrifugal no longer matches, while pump
                // still does.
                storage.FullSearchUpDateFile(pump, pump.FullPathFile);
                Assert.Empty(storage.SearchFileByKeyWord("centrifugal"));
                Assert.Equal(new List<int> { pump.O_itemno }, storage.SearchFileByKeyWord("pump"));

                // After the delete, casing returns only valve.
                storage.FullSearchDeleteFile(pump);
                Assert.Equal(new List<int> { valve.O_itemno }, storage.SearchFileByKeyWord("casing"));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
