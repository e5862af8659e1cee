<%@ Page Language="C#" Inherits="Download_Download" %>
