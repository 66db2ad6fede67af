/*
 * Marks a goods type's name as broken when another goods type in the same parent list has the same
 * name. Names are compared ordinally ignoring case, so "Box" and "box" clash. A goods type with no
 * parent list always passes.
 */
using System.Linq;
using Csla.Core;
using Csla.Rules;
using LoadMaster.Localization;

namespace LoadMaster.BusinessObject.Rules
{
    /// <summary>
    /// No two goods types of one list may share a name.
    /// </summary>
    public class GoodsTypeNameMustBeUniqueInLocal : BusinessRule
    {
        public GoodsTypeNameMustBeUniqueInLocal(IPropertyInfo primaryProperty) : base(primaryProperty)
        {
        }

        protected override void Execute(RuleContext context)
        {
            var target = (GoodsType)context.Target;
            var list = target.ParentList;
            // ReferenceEquals stops the target from matching itself. Two goods types whose names
            // are both null also count as equal.
            if (list != null && list.Any(g => !ReferenceEquals(g, target) && string.Equals(g.Name, target.Name, System.StringComparison.OrdinalIgnoreCase)))
            {
                context.AddErrorResult(ErrorResources.GoodsTypeNameMustBeUnique);
            }
        }
    }
}
