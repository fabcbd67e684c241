<%@ Page language="c#" Codebehind="example.aspx.cs" AutoEventWireup="false" Inherits="PollExample.PollExample" %>
<%@ Register TagPrefix="BelleRio" TagName="Poll" Src="BelleRio_Client/PollControl/PollControl.ascx" %>
<!DOCTYPE html>
<html>
	<head>
		<title>Poll example</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<BelleRio:Poll id="Poll1" TopicID="1" runat="server" />
		</form>
	</body>
</html>
