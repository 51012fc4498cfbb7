using System;

namespace CrystalDecisions.Enterprise.WebControls
{
	/// <summary>
	/// Enum describing the type of button created for a parameter.
	/// </summary>
    public enum ButtonType : byte
    {
        /// <summary>
        /// Values are set explicitly, so reordering members leaves their numbers unchanged.
        /// </summary>
        Button = 0,
        LinkButton = 1,
        ImageButton = 2,
    } // -- end enum ButtonType

} // -- end namespace CrystalDecisions.Enterprise.WebControls
