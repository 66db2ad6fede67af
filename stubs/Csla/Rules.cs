// Stand-in for the CSLA .NET framework: validation and authorization rules, written from the
// project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Csla.Core;

namespace Csla.Rules
{
    public enum RuleSeverity
    {
        Error,
        Warning,
        Information
    }

    public enum AuthorizationActions
    {
        WriteProperty,
        ReadProperty,
        ExecuteMethod,
        CreateObject,
        GetObject,
        EditObject,
        DeleteObject
    }

    public interface IBusinessRule
    {
        IPropertyInfo PrimaryProperty { get; }
        void Execute(RuleContext context);
    }

    public interface IAuthorizationRule
    {
        AuthorizationActions Action { get; }
        bool HasPermission(Type targetType);
    }

    /// <summary>
    /// What a rule sees when it runs, and where it reports what it finds.
    /// </summary>
    public class RuleContext
    {
        private readonly List<BrokenRule> _results = new List<BrokenRule>();

        internal RuleContext(object target, IBusinessRule rule)
        {
            Target = target;
            Rule = rule;
        }

        public object Target { get; }
        public IBusinessRule Rule { get; }
        internal IEnumerable<BrokenRule> Results => _results;

        public void AddErrorResult(string description) => Add(description, RuleSeverity.Error);
        public void AddWarningResult(string description) => Add(description, RuleSeverity.Warning);

        private void Add(string description, RuleSeverity severity)
        {
            _results.Add(new BrokenRule(Rule.GetType().Name, description, Rule.PrimaryProperty?.Name, severity));
        }
    }

    /// <summary>
    /// Base of a property rule.
    /// </summary>
    public abstract class BusinessRule : IBusinessRule
    {
        protected BusinessRule(IPropertyInfo primaryProperty)
        {
            PrimaryProperty = primaryProperty;
        }

        public IPropertyInfo PrimaryProperty { get; }

        protected abstract void Execute(RuleContext context);

        void IBusinessRule.Execute(RuleContext context) => Execute(context);
    }

    /// <summary>
    /// A DataAnnotations validation attribute on a property, checked as a rule.
    /// </summary>
    internal class DataAnnotationRule : BusinessRule
    {
        private readonly ValidationAttribute _attribute;

        internal DataAnnotationRule(IPropertyInfo property, ValidationAttribute attribute) : base(property)
        {
            _attribute = attribute;
        }

        protected override void Execute(RuleContext context)
        {
            var value = context.Target.GetType().GetProperty(PrimaryProperty.Name).GetValue(context.Target, null);
            var validation = new ValidationContext(context.Target, null, null) { MemberName = PrimaryProperty.Name, DisplayName = PrimaryProperty.FriendlyName };
            var result = _attribute.GetValidationResult(value, validation);
            if (result != ValidationResult.Success)
                context.AddErrorResult(result.ErrorMessage);
        }
    }

    /// <summary>
    /// Base of a per-type authorization rule.
    /// </summary>
    public abstract class AuthorizationRule : IAuthorizationRule
    {
        protected AuthorizationRule(AuthorizationActions action)
        {
            Action = action;
        }

        public AuthorizationActions Action { get; }

        public abstract bool HasPermission(Type targetType);
    }

    public class BrokenRule
    {
        internal BrokenRule(string ruleName, string description, string property, RuleSeverity severity)
        {
            RuleName = ruleName;
            Description = description;
            Property = property;
            Severity = severity;
        }

        public string RuleName { get; }
        public string Description { get; }
        public string Property { get; }
        public RuleSeverity Severity { get; }

        public override string ToString() => Description;
    }

    public class BrokenRulesCollection : List<BrokenRule>
    {
        public int ErrorCount => this.Count(r => r.Severity == RuleSeverity.Error);

        public BrokenRule GetFirstBrokenRule(IPropertyInfo property) => this.FirstOrDefault(r => r.Property == property.Name && r.Severity == RuleSeverity.Error);

        public override string ToString() => string.Join(Environment.NewLine, this.Where(r => r.Severity == RuleSeverity.Error).Select(r => r.Description));
    }

    /// <summary>
    /// The rules of one object (instance side) and the authorization rules of each type
    /// (static side).
    /// </summary>
    public class BusinessRules
    {
        private static readonly Dictionary<Type, List<IAuthorizationRule>> _typeRules = new Dictionary<Type, List<IAuthorizationRule>>();
        private static readonly HashSet<Type> _typeRulesLoaded = new HashSet<Type>();

        private readonly object _target;
        private readonly List<IBusinessRule> _rules = new List<IBusinessRule>();
        private readonly BrokenRulesCollection _broken = new BrokenRulesCollection();

        internal BusinessRules(object target, IEnumerable<IPropertyInfo> properties)
        {
            _target = target;
            foreach (var property in properties)
            {
                var clrProperty = target.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (clrProperty == null)
                    continue;
                foreach (ValidationAttribute attribute in clrProperty.GetCustomAttributes(typeof(ValidationAttribute), true))
                    _rules.Add(new DataAnnotationRule(property, attribute));
            }
        }

        internal bool SuppressRuleChecking { get; set; }

        public BrokenRulesCollection BrokenRules => _broken;

        public void AddRule(IBusinessRule rule)
        {
            _rules.Add(rule);
        }

        /// <summary>
        /// Both CheckRules overloads return nothing here. In CSLA, each returns the names of the
        /// properties affected by the rules it ran.
        /// </summary>
        public void CheckRules()
        {
            if (SuppressRuleChecking)
                return;
            _broken.Clear();
            foreach (var rule in _rules)
                Run(rule);
        }

        public void CheckRules(IPropertyInfo property)
        {
            if (SuppressRuleChecking)
                return;
            _broken.RemoveAll(r => r.Property == property.Name);
            foreach (var rule in _rules.Where(r => r.PrimaryProperty != null && r.PrimaryProperty.Name == property.Name))
                Run(rule);
        }

        private void Run(IBusinessRule rule)
        {
            var context = new RuleContext(_target, rule);
            rule.Execute(context);
            _broken.AddRange(context.Results);
        }

        public static void AddRule(Type objectType, IAuthorizationRule rule)
        {
            lock (_typeRules)
            {
                if (!_typeRules.TryGetValue(objectType, out var list))
                    _typeRules[objectType] = list = new List<IAuthorizationRule>();
                list.Add(rule);
            }
        }

        /// <summary>
        /// True when every rule the type has for the action lets the current user through; a
        /// type's rules come from its static AddObjectAuthorizationRules, run once.
        /// </summary>
        public static bool HasPermission(AuthorizationActions action, Type objectType)
        {
            LoadTypeRules(objectType);
            List<IAuthorizationRule> rules;
            lock (_typeRules)
            {
                if (!_typeRules.TryGetValue(objectType, out rules))
                    return true;
                rules = rules.Where(r => r.Action == action).ToList();
            }
            return rules.All(r => r.HasPermission(objectType));
        }

        private static void LoadTypeRules(Type objectType)
        {
            lock (_typeRulesLoaded)
            {
                if (!_typeRulesLoaded.Add(objectType))
                    return;
            }
            var method = objectType.GetMethod("AddObjectAuthorizationRules", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(null, null);
        }
    }

    /// <summary>
    /// Raised when an object that breaks its rules is saved.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }
}

namespace Csla.Rules.CommonRules
{
    /// <summary>
    /// Lets the action through for users in any of the roles.
    /// </summary>
    public class IsInRole : AuthorizationRule
    {
        private readonly string[] _roles;

        public IsInRole(AuthorizationActions action, params string[] roles) : base(action)
        {
            _roles = roles;
        }

        public override bool HasPermission(Type targetType)
        {
            var user = ApplicationContext.User;
            // With no roles given, this denies everyone, because Any over an empty array is false.
            // CSLA's IsInRole lets the action through when its role list is empty.
            return user != null && _roles.Any(user.IsInRole);
        }
    }
}
