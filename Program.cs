/*
 * Builds and runs the web app. It registers the controllers, WorkflowContext on SQLite with
 * connection string WorkflowConnection, the AutoMapper profile, the mail-file integration, and the
 * app services and repositories found by scanning this assembly. Inside a scope it then creates
 * the database and the procedure views, hands the same connection string to ConnectionManager, and
 * maps the controllers.
 */
using BLL.Workflow;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DALTATO.Integration;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddDbContext<WorkflowContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("WorkflowConnection")));
builder.Services.AddAutoMapper(cfg => cfg.AddProfile<WorkflowProfile>());
builder.Services.AddScoped<IIntegrationManagerForCore, IntegrationManager>();

// Each app service and repository is registered against its own interfaces.
foreach (var type in typeof(Program).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsNested && t.Namespace != null
    && (t.Namespace.StartsWith("BLL.Workflow.AppServices") || t.Namespace.StartsWith("DAL.Workflow.Repositories"))))
{
    // IDisposable is left out; every other interface gets a scoped registration. When two classes
    // implement one interface, a single resolve gets the one registered last.
    foreach (var contract in type.GetInterfaces().Where(i => i != typeof(IDisposable)))
        builder.Services.AddScoped(contract, type);
}

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<WorkflowContext>().Database.EnsureCreated();
    scope.ServiceProvider.GetRequiredService<WorkflowContext>().CreateProcedureViews();
}
ConnectionManager.Setup(app.Configuration.GetConnectionString("WorkflowConnection"));

app.MapControllers();
app.Run();

public partial class Program { }
