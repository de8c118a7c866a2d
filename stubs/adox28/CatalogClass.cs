// Stand-in for ADOX 2.8 (the COM library "Microsoft ADO Ext. for DDL and Security", interop assembly adox28):
// only the member MSAccessDbCreator calls. There is no Jet/ACE engine here, so creating an Access file
// fails; the Access connector stays unfinished as in the first commit.
using System;

namespace adox28
{
    public class CatalogClass
    {
        public object Create(string connectString)
        {
            throw new NotSupportedException("ADOX (COM) is not available: Access databases cannot be created here");
        }
    }
}
