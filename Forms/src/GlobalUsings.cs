// Task and Device are also entity names in Common.Models.Generated; in this part they mean these.
global using Task = System.Threading.Tasks.Task;
global using Device = Xamarin.Forms.Device;
