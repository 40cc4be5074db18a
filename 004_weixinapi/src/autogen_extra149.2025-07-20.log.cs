using System;using System.Text;using System.Reflection;namespace Client.Common{public enum LogType{Overall=0,}}
