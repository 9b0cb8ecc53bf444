<%@ WebService Language="C#" Class="CALLAVEL.TARGET.BS.WebService.Mailer" %>
