<?xml version="1.0" encoding="utf-8"?>
<!-- The errors of a TRACES login import as an HTML table: the row, the column and what is wrong. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:template match="/DocumentElement">
    <html>
      <head><title>TRACES import errors</title></head>
      <body>
        <h3>TRACES import errors</h3>
        <table border="1" cellpadding="4">
          <tr><th>Row</th><th>Column</th><th>Description</th></tr>
          <xsl:for-each select="Errors">
            <tr>
              <td><xsl:value-of select="RowNo"/></td>
              <td><xsl:value-of select="BranchCode"/></td>
              <td><xsl:value-of select="Description"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
