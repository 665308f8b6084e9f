#pragma warning disable
namespace Refit.Implementation
{
    using global::System;
    using global::System.Net.Http;
    using global::System.ComponentModel;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::System.Text;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using global::Visitors.app.Models;

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Visitors.appRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class GeneratedVisitors_app
    {
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Visitors.appRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class VisitorsappServicesIAuthService : global::Visitors.app.Services.IAuthService
        {
            
            
            /// <inheritdoc />
            public global::System.Net.Http.HttpClient Client { get; }
            readonly global::Refit.IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public VisitorsappServicesIAuthService(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.AuthenticateResponse> Auth(global::Visitors.app.Models.AuthenticateRequest request)
            {
                var arguments = new object[] { request };
                var func = requestBuilder.BuildRestResultFuncForMethod("Auth", new global::System.Type[] { typeof(global::Visitors.app.Models.AuthenticateRequest) });
                return (Task<global::Visitors.app.Models.AuthenticateResponse>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.AuthenticateResponse> global::Visitors.app.Services.IAuthService.Auth(global::Visitors.app.Models.AuthenticateRequest request)
            {
                var arguments = new object[] { request };
                var func = requestBuilder.BuildRestResultFuncForMethod("Auth", new global::System.Type[] { typeof(global::Visitors.app.Models.AuthenticateRequest) });
                return (Task<global::Visitors.app.Models.AuthenticateResponse>)func(Client, arguments);
            }
        }

        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Visitors.appRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class VisitorsappServicesIListsService : global::Visitors.app.Services.IListsService
        {
            
            
            /// <inheritdoc />
            public global::System.Net.Http.HttpClient Client { get; }
            readonly global::Refit.IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public VisitorsappServicesIListsService(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>> getDeparments(string companyId)
            {
                var arguments = new object[] { companyId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getDeparments", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::Visitors.app.Models.EmployeeDto>> getEmployees(string DepartmentId)
            {
                var arguments = new object[] { DepartmentId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getEmployees", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.EmployeeDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>> getVisitorSource()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("getVisitorSource", new global::System.Type[] {  });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.ItemDto> postVisitorSource(global::Visitors.app.Models.VisitorSourceDto model)
            {
                var arguments = new object[] { model };
                var func = requestBuilder.BuildRestResultFuncForMethod("postVisitorSource", new global::System.Type[] { typeof(global::Visitors.app.Models.VisitorSourceDto) });
                return (Task<global::Visitors.app.Models.ItemDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.VisitorDto> getVisitor(string DocumentId)
            {
                var arguments = new object[] { DocumentId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getVisitor", new global::System.Type[] { typeof(string) });
                return (Task<global::Visitors.app.Models.VisitorDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::Visitors.app.Models.MotiveDto>> getMotives()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("getMotives", new global::System.Type[] {  });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.MotiveDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>> global::Visitors.app.Services.IListsService.getDeparments(string companyId)
            {
                var arguments = new object[] { companyId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getDeparments", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::Visitors.app.Models.EmployeeDto>> global::Visitors.app.Services.IListsService.getEmployees(string DepartmentId)
            {
                var arguments = new object[] { DepartmentId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getEmployees", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.EmployeeDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>> global::Visitors.app.Services.IListsService.getVisitorSource()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("getVisitorSource", new global::System.Type[] {  });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.ItemDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.ItemDto> global::Visitors.app.Services.IListsService.postVisitorSource(global::Visitors.app.Models.VisitorSourceDto model)
            {
                var arguments = new object[] { model };
                var func = requestBuilder.BuildRestResultFuncForMethod("postVisitorSource", new global::System.Type[] { typeof(global::Visitors.app.Models.VisitorSourceDto) });
                return (Task<global::Visitors.app.Models.ItemDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.VisitorDto> global::Visitors.app.Services.IListsService.getVisitor(string DocumentId)
            {
                var arguments = new object[] { DocumentId };
                var func = requestBuilder.BuildRestResultFuncForMethod("getVisitor", new global::System.Type[] { typeof(string) });
                return (Task<global::Visitors.app.Models.VisitorDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::Visitors.app.Models.MotiveDto>> global::Visitors.app.Services.IListsService.getMotives()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("getMotives", new global::System.Type[] {  });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.MotiveDto>>)func(Client, arguments);
            }
        }

        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Visitors.appRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class VisitorsappServicesIVisitService : global::Visitors.app.Services.IVisitService
        {
            
            
            /// <inheritdoc />
            public global::System.Net.Http.HttpClient Client { get; }
            readonly global::Refit.IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public VisitorsappServicesIVisitService(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.VisitingDto> Checkin(string userKeyId, global::Visitors.app.Models.VisitDto request)
            {
                var arguments = new object[] { userKeyId, request };
                var func = requestBuilder.BuildRestResultFuncForMethod("Checkin", new global::System.Type[] { typeof(string), typeof(global::Visitors.app.Models.VisitDto) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.VisitingDto> CheckOut(string userKeyId, string Id)
            {
                var arguments = new object[] { userKeyId, Id };
                var func = requestBuilder.BuildRestResultFuncForMethod("CheckOut", new global::System.Type[] { typeof(string), typeof(string) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::Visitors.app.Models.VisitingDto> Get(string userKeyId, string Id)
            {
                var arguments = new object[] { userKeyId, Id };
                var func = requestBuilder.BuildRestResultFuncForMethod("Get", new global::System.Type[] { typeof(string), typeof(string) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::Visitors.app.Models.VisitingDto>> GetActive(string userKeyId)
            {
                var arguments = new object[] { userKeyId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetActive", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.VisitingDto>>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.VisitingDto> global::Visitors.app.Services.IVisitService.Checkin(string userKeyId, global::Visitors.app.Models.VisitDto request)
            {
                var arguments = new object[] { userKeyId, request };
                var func = requestBuilder.BuildRestResultFuncForMethod("Checkin", new global::System.Type[] { typeof(string), typeof(global::Visitors.app.Models.VisitDto) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.VisitingDto> global::Visitors.app.Services.IVisitService.CheckOut(string userKeyId, string Id)
            {
                var arguments = new object[] { userKeyId, Id };
                var func = requestBuilder.BuildRestResultFuncForMethod("CheckOut", new global::System.Type[] { typeof(string), typeof(string) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::Visitors.app.Models.VisitingDto> global::Visitors.app.Services.IVisitService.Get(string userKeyId, string Id)
            {
                var arguments = new object[] { userKeyId, Id };
                var func = requestBuilder.BuildRestResultFuncForMethod("Get", new global::System.Type[] { typeof(string), typeof(string) });
                return (Task<global::Visitors.app.Models.VisitingDto>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::Visitors.app.Models.VisitingDto>> global::Visitors.app.Services.IVisitService.GetActive(string userKeyId)
            {
                var arguments = new object[] { userKeyId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetActive", new global::System.Type[] { typeof(string) });
                return (Task<global::System.Collections.Generic.List<global::Visitors.app.Models.VisitingDto>>)func(Client, arguments);
            }
        }
    }
}
#pragma warning restore
