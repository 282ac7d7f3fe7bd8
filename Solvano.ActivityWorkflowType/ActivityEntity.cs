/*
 * Holds one activity description as a string property, tagged with category and description
 * attributes for property-grid display.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Solvano.ActivityWorkflowType
{
   public class ActivityEntity
    {
      
       private string description;


       [Category("General")]
        [Description("Activity description")]
       public string Description
       {
           get { return description; }
           set { description = value; }
       }
     
    }
}
