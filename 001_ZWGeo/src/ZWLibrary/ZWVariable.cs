using System;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    /// <summary>
    /// A system variable of the host, read and written by name.
    /// </summary>
    public class ZWVariable
    {
        private string _name;

        public ZWVariable(string name)
        {
            _name = name;
        }

        public int GetAsInt()
        {
            return Convert.ToInt32(Application.GetSystemVariable(_name));
        }

        public void Set(int value)
        {
            Application.SetSystemVariable(_name, value);
        }
    }
}
