/*
 * Flag enums that say which targets and which kinds of use count as implicit.
 */
using System;

namespace UI.Core.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,

        Itself = 1,

        Members = 2,

        /// <summary>
        /// WithMembers is 3, which is Itself (1) combined with Members (2).
        /// </summary>
        WithMembers = 3,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 7, the union of Access, Assign and InstantiatedWithFixedConstructorSignature,
        /// so it leaves out 8.
        /// </summary>
        Default = 7,

        Access = 1,

        Assign = 2,

        InstantiatedWithFixedConstructorSignature = 4,

        InstantiatedNoFixedConstructorSignature = 8,
    }
}
