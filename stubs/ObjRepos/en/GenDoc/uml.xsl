<?xml version="1.0" encoding="utf-8"?>
<!-- GenDoc template: the project's units and classes as one HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:param name="Navigation" select="true()"/>
  <xsl:param name="GenerateImages" select="true()"/>

  <xsl:template match="/project">
    <html>
      <head>
        <title>Project <xsl:value-of select="@name"/></title>
        <link rel="stylesheet" type="text/css" href="stylesheet.css"/>
      </head>
      <body>
        <h1>Project <xsl:value-of select="@name"/></h1>
        <xsl:if test="$Navigation">
          <nav>
            <ul>
              <xsl:for-each select="package">
                <li><a href="#{@name}"><xsl:value-of select="@name"/></a></li>
              </xsl:for-each>
            </ul>
          </nav>
        </xsl:if>
        <xsl:apply-templates select="package"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="package">
    <h2 id="{@name}">Unit <xsl:value-of select="@name"/></h2>
    <xsl:if test="$GenerateImages">
      <img src="{@name}.svg" alt="Class diagram of {@name}"/>
    </xsl:if>
    <table>
      <tr><th>Class</th><th>Ancestor</th></tr>
      <xsl:for-each select="class">
        <tr><td><xsl:value-of select="@name"/></td><td><xsl:value-of select="@ancestor"/></td></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
