// Stand-in for the Android launcher: starts the app's MainLauncher activity as Android would, and keeps the app running until standard input closes.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

var droid = Assembly.Load("Talnodex.Epsilon.Droid");
var launcher = droid.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
Console.WriteLine($"[host] launching {launcher.FullName}");
var activity = (Activity)Activator.CreateInstance(launcher);
activity.Create(null);
while (Console.ReadLine() != null) { }
