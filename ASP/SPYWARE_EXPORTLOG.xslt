<?xml version="1.0" encoding="utf-8"?>
<!-- The exported scan log: the log as the program writes it (ucResultScreen.LoadExportLog reads this
     file from the common application data folder, where the installer puts it). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>
  <xsl:template match="@*|node()">
    <xsl:copy><xsl:apply-templates select="@*|node()"/></xsl:copy>
  </xsl:template>
</xsl:stylesheet>
