<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="line.ascx.cs" Inherits="Common_UserControls_flotr_line" %>
<iframe id="lineFrame" runat="server" frameborder="0" scrolling="no"></iframe>
<span id="spanErr" runat="server"></span>
