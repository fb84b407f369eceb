/*
 * Tree node for one category that also holds keyword and prerequisite lists, created empty so
 * saving can read their counts.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorvator.Standards
{
    public class CategoryNode : TreeNode
    {
        public List<string> Keywords;
        public List<string> Prerequisites;
        public CategoryNode():base()
        {
            Keywords = new List<string>();
            Prerequisites = new List<string>();
        }

    }
}
