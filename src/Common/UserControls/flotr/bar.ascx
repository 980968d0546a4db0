<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="bar.ascx.cs" Inherits="Common_UserControls_flotr_bar" %>
<iframe id="barFrame" runat="server" frameborder="0" scrolling="no"></iframe>
<span id="spanErr" runat="server"></span>
