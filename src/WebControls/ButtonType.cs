using System;

namespace CrystalDecisions.Enterprise.WebControls
{
	/// <summary>
	/// Enum describing the type of button created for a parameter.
	/// </summary>
    public enum ButtonType : byte
    {
        Button = (byte) 0,
        LinkButton = (byte) 1,
        ImageButton = (byte) 2,
    } // -- end enum ButtonType

} // -- end namespace CrystalDecisions.Enterprise.WebControls
