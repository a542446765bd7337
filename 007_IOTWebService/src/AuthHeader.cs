using System;
using System.Web;
using System.Web.Services.Protocols;

namespace IOTWebService
{
/// <summary>
/// Descripción breve de AuthHeader
/// </summary>
    public class AuthHeader : SoapHeader
    {
    public String UserName;
    public String Password;
    public String dato1;

}
}
