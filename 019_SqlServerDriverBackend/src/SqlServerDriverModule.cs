using Autofac;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using SqlServerDriver.Backend.Converters.Get.Provider;
using SqlServerDriver.Backend.Exceptions;
using SqlServerDriver.Backend.Factories;
using SqlServerDriver.Backend.Factories.Interfaces;
using SqlServerDriver.Backend.Jdbc.Driver.Properties.Provider;

namespace SqlServerDriver.Backend;

/// <summary>
/// Registers the SQL Server driver that the protocol serves, its properties and its error mapping.
/// </summary>
public class SqlServerDriverModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<Jdbc.Driver.SqlServerDriver>().As<IJdbcDriver>().SingleInstance();

        builder.RegisterAssemblyTypes(ThisAssembly).AssignableTo<IDriverProperty>().As<IDriverProperty>().SingleInstance();
        builder.RegisterType<DriverPropertyProvider>().As<IDriverPropertyProvider>().SingleInstance();

        builder.RegisterType<SqlServerExceptionPreparer>().As<IExceptionPreparer>().SingleInstance();
        builder.RegisterType<ExceptionConverter>().As<IExceptionConverter>().SingleInstance();

        // One factory per connection scope; the driver begins a scope for each connection.
        builder.RegisterType<JdbcEntitiesFactory>().As<IJdbcEntitiesFactory>().InstancePerLifetimeScope();
        builder.RegisterType<ValueGetterProvider>().As<IValueGetterProvider>().SingleInstance();
    }
}
