// Stand-in for MvvmCross 3: usings shared by every file of this stand-in.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using System.Threading;
global using System.Threading.Tasks;
global using System.Text;
global using System.ComponentModel;
global using System.Linq.Expressions;
global using System.Windows.Input;
