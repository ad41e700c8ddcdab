/*
 * Provides a checker that overrides nothing, passing its constructor arguments to NipcaChecker and
 * keeping its base behavior unchanged.
 */
using System.Windows.Forms;

using Rennonor.Utilities;
using Rennonor.controller;

namespace Rennonor.checker
{
    class Checker_normal : NipcaChecker
    {
        public Checker_normal(string sectionIndex, int id, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus) : base(sectionIndex, id, deviceInfo, logBox, logBoxStatus) { }
    }
}
