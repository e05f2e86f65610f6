/*
 * Declares the callback signatures for picking a forecast item, which carries its data in
 * ForecastEventArgs, and for picking an alert or the radar, which pass only the sender.
 */
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;
using PEXShared.Data;
using PEXShared.Interfaces;

namespace Weather.Controls
{
    public delegate void ForecastItemSelected(object sender, ForecastEventArgs e);    
}

namespace Weather.Prototype.Controls
{
    public delegate void AlertSelected(object sender);
    public delegate void RadarSelected(object sender);
}
