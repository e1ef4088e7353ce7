using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Common.Attributes;
using Common.Helpers;
using Forms;
using Microsoft.Extensions.Caching.Memory;
using ServicePro.Tests.CommonData;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Xunit;

namespace ServicePro.Tests.Forms.Views
{
    [Collection(nameof(DependencyManager))]
    public class ViewFactoryTests : IClassFixture<ViewFactoryTests.App>
    {
        /// <summary>The app as it starts (its theme in Resources), over DependencyManager's services.</summary>
        public sealed class App : IDisposable
        {
            readonly CompanyDatabase _databases = new CompanyDatabase(b => b.RegisterType<AppUrlIdentifier>().As<IAppUrlIdentifier>());

            public App()
            {
                Xamarin.Forms.Forms.Init(new AndroidX.AppCompat.App.AppCompatActivity(), null);
                _databases.Open("views").GetAwaiter().GetResult();
                LLR.Instance = new LocalizedLabelRepository(() => new MemoryCache(new MemoryCacheOptions()));
                SettingsAbstraction.Initialize(null, null);
                // As the login does once the company's settings are read.
                PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;
                new MobileApp();
            }

            public void Dispose()
            {
                LLR.Instance = null;
                _databases.Dispose();
            }
        }

        public ViewFactoryTests(App app)
        {
        }

        /// <summary>View models left out, with why: their constructors need more than an empty company.</summary>
        static readonly Dictionary<string, string> NotMade = new Dictionary<string, string>
        {
            ["AboutViewModel"] = "the support information is registered by the app head",
            ["InspectionLineViewModel"] = "it is opened from an inspection line's cell",
            ["AppointmentStatusProgressionDetailViewModel"] = "its page reads the appointment's status progression",
        };

        /// <summary>Every view model that names its page in a ViewType attribute.</summary>
        public static IEnumerable<object[]> ViewModelTypes() =>
            typeof(MobileApp).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(IPageViewModel).IsAssignableFrom(t)
                    && Attribute.GetCustomAttribute(t, typeof(ViewType)) is ViewType v && typeof(Page).IsAssignableFrom(v.LinkedType))
                .Where(t => !NotMade.ContainsKey(t.Name))
                .OrderBy(t => t.FullName)
                .Select(t => new object[] { t.FullName });

        /// <summary>
        /// The page is made by ViewFactory and bound to its view model, with the light theme as the
        /// app's resources: a missing StaticResource key or a binding that throws fails the page.
        /// The view model is made by its shortest constructor, from empty infos.
        /// </summary>
        [Theory]
        [MemberData(nameof(ViewModelTypes))]
        public void EachPageIsCreatedAndBound(string viewModelTypeName)
        {
            var constructor = typeof(MobileApp).Assembly.GetType(viewModelTypeName).GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            var viewModel = (IPageViewModel)constructor.Invoke(constructor.GetParameters().Select(Argument).ToArray());

            var page = ViewFactory.CreatePage(viewModel);

            Assert.Same(viewModel, page.BindingContext);
            // Released as the app releases a closed page's: a sync page stops listening to the sync.
            (viewModel as IDisposable)?.Dispose();
        }

        /// <summary>
        /// A slider cell, as a list reuses it, given a record with no title after one with a title
        /// shows just the number.
        /// </summary>
        [Fact]
        public void ASliderCellGivenAnUntitledRecordShowsJustTheNumber()
        {
            var titled = new EntitySliderCellViewModel(3, null, new PropertyCellInfo<double?>());
            titled.SetTitle("{0} hours");
            var cell = new global::Forms.Views.EntityPropertySliderCell { BindingContext = titled };
            Assert.Equal("3 hours", cell.DisplayName.Text);

            cell.BindingContext = new EntitySliderCellViewModel(5, null, new PropertyCellInfo<double?>());

            Assert.Equal("5", cell.DisplayName.Text);
        }

        /// <summary>A page info the view model is opened with (an empty one), else nothing or the default.</summary>
        static object Argument(ParameterInfo parameter)
        {
            var type = parameter.ParameterType;
            if (type == typeof(IAppSettings))
                return DependencyManager.GetService<IAppSettings>();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return Array.CreateInstance(type.GetGenericArguments()[0], 0);
            if (parameter.HasDefaultValue)
                return parameter.DefaultValue;
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            if (!type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null && type != typeof(string))
                return Activator.CreateInstance(type);
            return null;
        }
    }
}
