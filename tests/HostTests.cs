/*
 * Calls the running web services over HTTP, with no database involved. It checks that the clock
 * methods report the server's time, that the HelloWorld methods answer, and that each service's
 * WSDL and help page list one sample web method.
 */
using System;
using System.Globalization;
using System.Net.Http;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group A: the host, with no database.
    public class HostTests
    {
        [Theory]
        [InlineData("MasterService")]
        [InlineData("WovenService")]
        public void ServiceDate_answers_the_servers_clock(string service)
        {
            var date = DateTime.Parse(Soap.Text(service, "ServiceDate"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            // Duration makes the gap absolute, so the server clock may be up to one minute ahead
            // of or behind this machine's clock.
            Assert.InRange((date - DateTime.UtcNow).Duration().TotalMinutes, 0, 1);
        }

        [Theory]
        [InlineData("TransactionService")]
        [InlineData("MoneyTransfer")]
        public void HelloWorld_answers(string service) => Assert.Equal("Hello World", Soap.Text(service, "HelloWorld"));

        [Theory]
        [InlineData("MasterService", "CountrySave")]
        [InlineData("TransactionService", "BookingOrderSave")]
        [InlineData("MoneyTransfer", "AgentMasterSave")]
        [InlineData("Mailer", "SendEmailAttachment")]
        [InlineData("WovenService", "DB_BackUp")]
        public void Wsdl_and_help_page_list_the_web_methods(string service, string method)
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
            var wsdl = http.GetStringAsync(Soap.BaseUrl + service + ".asmx?WSDL").Result;
            // The WSDL must declare the method as an operation element. The help page only needs
            // to mention the method's name somewhere in its text.
            Assert.Contains("<wsdl:operation name=\"" + method + "\"", wsdl);
            Assert.Contains(method, http.GetStringAsync(Soap.BaseUrl + service + ".asmx").Result);
        }
    }
}
