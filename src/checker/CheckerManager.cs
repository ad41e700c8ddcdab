/*
 * Creates the checker for a section: CheckerCollection for the device's NIPCA version maps the
 * section index to a type name, and the type is built by reflection with id 0. Returns null when
 * no path is known, the type cannot be found, or construction fails.
 */
using Rennonor.checker;
using Rennonor.controller;
using Rennonor.Utilities;
using System;
using System.ServiceModel.Discovery;

namespace Rennonor.checker
{
    class CheckerManager
    {
        public CheckerManager() { }

        public static BaseChecker CreateInstance(string sectionIndex, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus)
        {
            BaseChecker retChecker = null;
            Type type;
            CheckerCollection checkerCollection = new CheckerCollection(deviceInfo.NipcaVer);

            // get checker path
            string path = checkerCollection.getCheckerPath(sectionIndex);
            if (!string.IsNullOrEmpty(path))
            {
                // Type.GetType with false returns null instead of throwing when the name cannot be
                // resolved.
                type = Type.GetType(path, false);
                if (type != null)
                {
                    // The arguments must fit a public constructor taking (string, int,
                    // DDeviceInfo, LogTextBox, LogTextBox). Constructor errors and a failed cast
                    // to BaseChecker are both caught and give null.
                    object[] parameters = new object[]{ sectionIndex, 0, deviceInfo, logBox, logBoxStatus };

                    try
                    {
                        retChecker = (BaseChecker)Activator.CreateInstance(type, parameters);
                    }
                    catch(Exception)
                    {
                        retChecker = null;
                    }
                }
            }

            return retChecker;
        }
    }
}
