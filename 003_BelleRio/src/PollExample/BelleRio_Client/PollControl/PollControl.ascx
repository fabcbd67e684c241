<%@ Control Language="c#" AutoEventWireup="false" Inherits="BelleRio.WebControls_Beta.PollControl" %>
<table>
	<tr><th colspan="3"><asp:Label id="TopicName" runat="server" /></th></tr>
	<tr><td colspan="3"><asp:Label id="TopicDescription" runat="server" /></td></tr>
	<asp:Repeater id="Repeater1" runat="server">
		<ItemTemplate>
			<tr>
				<td><asp:Button runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "Question") %>' CommandArgument='<%# DataBinder.Eval(Container.DataItem, "ID") %>' Enabled='<%# !Voted %>' /></td>
				<td><%# DataBinder.Eval(Container.DataItem, "Hits") %>%</td>
				<td><asp:Image runat="server" ImageUrl='<%# ClientImageDir + "bar.gif" %>' Width='<%# GetWidthFromPercent(DataBinder.Eval(Container.DataItem, "Hits")) %>' Height="12" /></td>
			</tr>
		</ItemTemplate>
	</asp:Repeater>
	<tr><td colspan="3">Total votes: <asp:Label id="TotalVotes" runat="server" /></td></tr>
</table>
